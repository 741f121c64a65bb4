using System.Windows.Controls;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for CursorView.xaml, the pointer tab of AdvancedSettings.
    /// </summary>
    public partial class CursorView : UserControl
    {
        public CursorView()
        {
            InitializeComponent();
        }
    }
}
