using System.Windows;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for FirmwareUpdateView.xaml. FirmwareUpdateViewModel creates it, shows and
    /// hides it, and picks the visible panel through UiVisualState.
    /// </summary>
    public partial class FirmwareUpdateView : Window
    {
        public FirmwareUpdateView()
        {
            InitializeComponent();
        }
    }
}
