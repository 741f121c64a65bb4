/*
 * This settings window holds four panes (vibration, cursor, connectivity and updates) and shows
 * one at a time. Each tab's Checked handler hides the other panes through makeAllInvisible, shows
 * its own pane and sends an "open" analytics event. The view model is read from DataContext in
 * OnSourceInitialized, which runs before Loaded, and the starting tab is picked from whether the
 * active device is a spotlight. Loaded reads the view model again and reports that the window
 * opened. Closing passes on to the connectivity pane.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using TaltaRel;
using JalriLix.ViewModel;
using Utils;

namespace JalriLix.Views
{
    public partial class AdvancedSettings
    {
        /// <summary>
        /// This comes from DataContext and stays null when the context is another type, so Loaded
        /// then sends no open event.
        /// </summary>
        private AdvancedSettingsViewModel AdvancedSettingsVM;

        public AdvancedSettings()
        {
            InitializeComponent();
            Loaded += AdvancedSettings_Loaded;
        }

        /// <summary>
        /// Removes the Loaded handler that the constructor added.
        /// </summary>
        public void Dispose()
        {
            Loaded -= AdvancedSettings_Loaded;
        }

        private void AdvancedSettings_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            AdvancedSettingsVM = DataContext as AdvancedSettingsViewModel;
            if (AdvancedSettingsVM != null)
            {
                UIToAnalyticsMethods.SendAdvancedSettings_WindowStatus("open");
            }
        }

        /// <summary>
        /// If the active device is a spotlight, show the pointer tab.
        /// Otherwise show the connectivity tab.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The starting tab is chosen only when the connectivity pane is visible at this point.
            // Otherwise each pane keeps the visibility it already had.
            if (ConnectivityView.Visibility == System.Windows.Visibility.Visible)
            {
                // This runs before Loaded, which is where the view model is read otherwise.
                AdvancedSettingsVM = DataContext as AdvancedSettingsViewModel;
                SelectTab2Show();
            }
        }

        /// <summary>
        /// Lets the connectivity pane do its own closing work before the window closes.
        /// </summary>
        private void AdvancedSettings_OnClosing(object sender, CancelEventArgs e)
        {
            ConnectivityView.OnClosing();
        }

        private void ToggleButton_OnUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The connectivity pane is reset only when its tab is checked at the moment another
            // toggle becomes unchecked.
            if (ConnectivityTab.IsChecked == true)
            {
                ConnectivityView.ResetView();
            }
        }

        private void AdvancedSettings_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press starts a drag, because DragMove needs the left button to be
            // down.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        private void CursorButton_OnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            makeAllInvisible();

            // When the pane field is null, the pane is not shown and no analytics event is sent.
            if (CursorView != null)
            {
                CursorView.Visibility = System.Windows.Visibility.Visible;
                UIToAnalyticsMethods.SendAdvancedSettings_Pointer_PaneStatus("open");
            }
        }

        private void VibrationButton_OnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            makeAllInvisible();

            if (VibrationView != null)
            {
                VibrationView.Visibility = System.Windows.Visibility.Visible;
                UIToAnalyticsMethods.SendAdvancedSettings_Alert_PaneStatus("open");
            }
        }

        public void ConnectivityChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Its own pane is passed as keepVisible, so a connectivity pane that is already
            // visible is not hidden and shown again.
            makeAllInvisible(ConnectivityView);

            if (ConnectivityView != null)
            {
                ConnectivityView.Visibility = System.Windows.Visibility.Visible;
                UIToAnalyticsMethods.SendAdvancedSettings_Connectivity_PaneStatus("open");
            }
        }

        private void UpdateChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            makeAllInvisible();

            if (UpdatesView != null)
            {
                UpdatesView.Visibility = System.Windows.Visibility.Visible;
                UIToAnalyticsMethods.SendAdvancedSettings_About_PaneStatus("open");
            }
        }

        /// <summary>
        /// Every non-null pane except keepVisible is set to Hidden, which keeps its layout space.
        /// With the default null, all four are hidden. With CursorView passed, the vibration,
        /// connectivity and updates panes are hidden and the cursor pane is left as it is.
        /// </summary>
        private void makeAllInvisible(System.Windows.Controls.UserControl keepVisible = null)
        {
            if ((VibrationView != null) && (VibrationView != keepVisible))
                VibrationView.Visibility = System.Windows.Visibility.Hidden;

            if ((CursorView != null)&& (CursorView != keepVisible))
                CursorView.Visibility = System.Windows.Visibility.Hidden;

            if ((ConnectivityView != null) && (ConnectivityView != keepVisible))
                ConnectivityView.Visibility = System.Windows.Visibility.Hidden;

            if ((UpdatesView != null) && (UpdatesView != keepVisible))
                UpdatesView.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// AdvancedSettingsVM must already be set. A device whose id passes
        /// DeviceHelpers.IsSpotlight opens the pointer pane; any other device, or no active device,
        /// opens connectivity.
        /// </summary>
        private void SelectTab2Show()
        {
            if (AdvancedSettingsVM.MainVm.ActiveDevice != null)
            {
                if (DeviceHelpers.IsSpotlight(AdvancedSettingsVM.MainVm.ActiveDevice.DeviceId))
                    ShowPointerTab();
                else
                    ShowConnectivityTab();
            }
            else
                ShowConnectivityTab();
        }

        internal void ShowPointerTab()
        {
            // Unlike the toggle handlers, the Show methods send no analytics. They check the
            // matching tab so the tab bar agrees with the pane, writing IsChecked only when it is
            // exactly false.
            makeAllInvisible(CursorView);

            if (CursorView != null)
            {
                CursorView.Visibility = System.Windows.Visibility.Visible;
                if(PointerTab.IsChecked == false)
                    PointerTab.IsChecked = true;
            }
        }

        internal void ShowConnectivityTab()
        {
            makeAllInvisible(ConnectivityView);

            if (ConnectivityView != null)
            {
                if(ConnectivityView.Visibility != System.Windows.Visibility.Visible)
                    ConnectivityView.Visibility = System.Windows.Visibility.Visible;
                if (ConnectivityTab.IsChecked == false)
                    ConnectivityTab.IsChecked = true;
            }
        }

        /// <summary>
        /// Shows the updates pane under the About tab and checks that tab if it is unchecked.
        /// </summary>
        internal void ShowAboutTab(bool bNeedCheck = true)
        {
            makeAllInvisible(UpdatesView);

            if (UpdatesView != null)
            {
                UpdatesView.Visibility = System.Windows.Visibility.Visible;
                if(AboutTab.IsChecked == false)
                    AboutTab.IsChecked = true;
            }
        }
    }
}
