using System.Windows;
using System.Windows.Controls;
using JalriLix.ViewModel;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for UpdatesView.xaml, the about tab of AdvancedSettings.
    /// </summary>
    public partial class UpdatesView : UserControl
    {
        public UpdatesView()
        {
            InitializeComponent();
            SoftwareVersionText.Text = App.GetFileVersion();
            IsVisibleChanged += UpdatesView_IsVisibleChanged;
        }

        /// <summary>
        /// Asks the manager for updates; the answers are shown even with automatic updates off.
        /// </summary>
        private void ForceUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            var advancedSettingsVm = DataContext as AdvancedSettingsViewModel;
            if (advancedSettingsVm != null && advancedSettingsVm.MainVm != null)
            {
                advancedSettingsVm.MainVm.SetForceUpdateRequested();
            }
        }

        /// <summary>
        /// The firmware version is read each time the tab is shown, from the device active then.
        /// </summary>
        private void UpdatesView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var advancedSettingsVm = DataContext as AdvancedSettingsViewModel;
            if (IsVisible && advancedSettingsVm != null && advancedSettingsVm.MainVm != null)
            {
                FirmwareVersionText.Text = advancedSettingsVm.MainVm.ActiveDevice != null
                    ? advancedSettingsVm.MainVm.Firmware(advancedSettingsVm.MainVm.ActiveDevice)
                    : Properties.Resources.Firmware_version_unknown;
            }
        }
    }
}
