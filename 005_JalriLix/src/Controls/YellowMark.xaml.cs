using System.Windows.Controls;

namespace JalriLix.Controls
{
    /// <summary>
    /// Interaction logic for YellowMark.xaml
    /// </summary>
    public partial class YellowMark : UserControl
    {
        /// <summary>
        /// Holds no logic of its own beyond loading its markup.
        /// </summary>
        public YellowMark()
        {
            InitializeComponent();
        }
    }
}
