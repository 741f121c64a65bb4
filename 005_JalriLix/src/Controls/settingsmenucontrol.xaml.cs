using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Utils.Converters;

namespace JalriLix.Controls
{
    /// <summary>
    /// Interaction logic for SettingsMenuControl.xaml 
    /// </summary>
    public partial class SettingsMenuControl : UserControl
    {
        private ViewModel.MainViewModel mvm;

        public SettingsMenuControl()
        {
            InitializeComponent();
            Loaded += SettingsMenuControl_Loaded;
        }

        private void SettingsMenuControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Throws if DataContext is another type. Until Loaded runs, or if DataContext is null,
            // mvm stays null and the support click opens nothing.
            mvm = (ViewModel.MainViewModel)DataContext;
        }

        /// <summary>
        /// Opens the advanced settings window; it starts on the pointer tab for a Spotlight and on
        /// the connectivity tab otherwise.
        /// </summary>
        private void AdvancedSettings_Click(object sender, RoutedEventArgs e)
        {
            if (mvm != null)
            {
                mvm.ShowAdvancedSettingsConnectivityTab(false);
            }
            e.Handled = true;
        }

        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void SupportLink_Click(object sender, RoutedEventArgs e)
        {
            LocalizationRegionConverter converter = new LocalizationRegionConverter();
            if (mvm != null)
            {
                string supportUrl;
                // Baffin and Spotlight each have their own page; every other device type falls
                // back to the Calbelia page. Each resource string is passed as the converter
                // parameter to get the localized page.
                if (mvm.DeviceTypeSelected == TaltaRel.Interop.DeviceTypeSelected.Baffin)
                {
                    supportUrl = converter.Convert(null, typeof(string), Properties.Resources.BaffinSupportPage,
                    null).ToString();
                }
                else if (mvm.DeviceTypeSelected == TaltaRel.Interop.DeviceTypeSelected.Spotlight)
                {
                    supportUrl = converter.Convert(null, typeof(string), Properties.Resources.SpotlightSupportPage,
                    null).ToString();
                }
                else
                {
                    supportUrl = converter.Convert(null, typeof(string), Properties.Resources.CalbeliaSupportPage,
                    null).ToString();
                }

                // An empty result opens nothing; Process.Start opens a URL in the default handler.
                if (!String.IsNullOrWhiteSpace(supportUrl))
                {
                    Process.Start(supportUrl);
                }
            }
            // Marked handled even when nothing opened, so the click stops routing.
            e.Handled = true;
        }
    }
}
