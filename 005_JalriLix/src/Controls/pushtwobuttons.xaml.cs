using System.Windows.Controls;

namespace JalriLix.Controls
{
    /// <summary>
    /// Interaction logic for PushTwoButtons.xaml
    /// </summary>
    public partial class PushTwoButtons : UserControl
    {
        /// <summary>
        /// All content comes from the XAML, which holds an empty Grid.
        /// </summary>
        public PushTwoButtons()
        {
            InitializeComponent();
        }
    }
}
