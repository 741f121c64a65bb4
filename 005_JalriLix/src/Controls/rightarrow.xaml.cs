using System.Windows.Controls;

namespace JalriLix.Controls
{
    /// <summary>
    /// Interaction logic for RightArrow.xaml
    /// </summary>
    public partial class RightArrow : UserControl
    {
        /// <summary>
        /// The arrow is drawn by the DrawingImage in the XAML; no code behavior.
        /// </summary>
        public RightArrow()
        {
            InitializeComponent();
        }
    }
}
