using System.Windows;
using System.Windows.Controls;
using JalriLix.ViewModel;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for VibrationView.xaml, the vibration tab of AdvancedSettings.
    /// </summary>
    public partial class VibrationView : UserControl
    {
        public VibrationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the user feel the vibration on the active device.
        /// </summary>
        private void VibrateButton_Click(object sender, RoutedEventArgs e)
        {
            var advancedSettingsVm = DataContext as AdvancedSettingsViewModel;
            if (advancedSettingsVm != null && advancedSettingsVm.MainVm != null)
            {
                advancedSettingsVm.MainVm.VibrateDevice();
            }
        }
    }
}
