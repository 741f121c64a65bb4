/*
 * A prompt window asking the user to pair a device now or later, placed at the bottom-right of the
 * primary screen's working area. The view model is read from DataContext once the window loads.
 * Both buttons and any user close only hide the window, so the same instance can be shown again
 * through ShowWindow. The pair button also opens the view model's advanced settings connectivity
 * tab.
 */
using FenleRix.Util;
using JalriLix.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for EmptyReceiver.xaml
    /// </summary>
    public partial class EmptyReceiver : Window
    {
        IMainViewModel vm;
        private static uint uiWindowCount;

        public EmptyReceiver()
        {
            uiWindowCount++;
            InitializeComponent();
            Loaded += EmptyReceiver_Loaded;
        }

        private void EmptyReceiver_Loaded(object sender, RoutedEventArgs e)
        {
            vm = (IMainViewModel)DataContext;
        }


        private void btnPairNow_Click(object sender, RoutedEventArgs e)
        {
            Logger.Instance.LogDebug("Empty Receiver Pair Now button clicked.");
            // The click can come before Loaded has cached the view model, so DataContext is read
            // here too; the cast throws if DataContext is not an IMainViewModel.
            if (vm == null)
            {
                vm = (IMainViewModel)DataContext;
            }
            vm.ShowAdvancedSettingsConnectivityTab(true);
            Hide();
        }

        private void btnLater_Click(object sender, RoutedEventArgs e)
        {
            Logger.Instance.LogDebug("Empty Receiver Later button clicked hence hiding the prompt.");
            Hide();
        }

        /// <summary>
        /// Closing by the user (Alt+F4) only hides the prompt, so the view model can show it
        /// again; at application shutdown the close goes ahead anyway.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Closing is cancelled on every call and the window is hidden instead, so the instance
            // stays usable.
            e.Cancel = true;
            Hide();
        }

        public void ShowWindow()
        {
            // Positioning is deferred until the dispatcher is idle, and Show runs first, so that
            // ActualWidth, ActualHeight and the presentation source are available.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                Logger.Instance.LogInfo($"EmptyReceiver.ShowWindow()");
                Show();

                System.Drawing.Rectangle workingArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;

                var source = PresentationSource.FromVisual(this);
                if (source != null && source.CompositionTarget != null)
                {
                    Matrix transformFromDevice = source.CompositionTarget.TransformFromDevice;
                    // WorkingArea is in device pixels and Left and Top are in device-independent
                    // units, so the corner is converted; at 150% scaling a 2880x1680 working area
                    // gives 1920x1120, and a 300x200 window lands at Left 1600, Top 920.
                    Point bottomRight = transformFromDevice.Transform(
                        new Point(workingArea.Right, workingArea.Bottom));
                    // The 20-unit inset keeps the window off the right edge; the bottom edge sits
                    // flush with the working area.
                    Left = bottomRight.X - this.ActualWidth - 20;
                    Top = bottomRight.Y - this.ActualHeight;
                    this.Visibility = System.Windows.Visibility.Visible;
                    
                    ActivateWindow();
                }
                else
                {
                    // When there is no presentation source, the window has been shown but is
                    // neither moved nor activated.
                    Logger.Instance.LogInfo($"EmptyReceiver_Loaded() - presentation source or composition target is null");
                }
            }));
        }

        private void ActivateWindow()
        {
            Logger.Instance.LogInfo($"EmptyReceiver.ActivateWindow()");
            // Topmost keeps the prompt above other windows after it takes focus.
            Topmost = true;
            Activate();
        }
    }
}
