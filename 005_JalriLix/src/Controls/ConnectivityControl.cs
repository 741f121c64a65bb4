using System.Windows.Controls;

namespace JalriLix.Controls
{
    /// <summary>
    /// One screen of the connectivity pane. ConnectivityView.xaml gives each screen its content, and
    /// ConnectivityView.ShowUiElement shows one screen at a time.
    /// </summary>
    public class ConnectivityControl : UserControl
    {
    }
}
