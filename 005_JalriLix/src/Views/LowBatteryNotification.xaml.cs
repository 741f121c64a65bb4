/*
 * Shows a low-battery popup pinned above the bottom-right corner of the primary screen's working
 * area, placing it after each render and hiding it when its button is clicked.
 */
using FenleRix.Util;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for LowBatteryNotification.xaml
    /// </summary>
    public partial class LowBatteryNotification : Window
    {
        public LowBatteryNotification()
        {
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Deferred to ApplicationIdle so that ActualWidth and ActualHeight hold measured sizes
            // by the time they are used for placement.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)delegate ()
            {
                var area = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                // Screen bounds are in device pixels and this matrix converts them to WPF units,
                // so at 150% scaling a 1920x1040 corner becomes 1280x693.3.
                var matrix = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                var corner = matrix.Transform(new System.Windows.Point(area.Right, area.Bottom));
                this.Left = corner.X - this.ActualWidth - 20;
                this.Top = corner.Y - this.ActualHeight;
                this.Topmost = true;
                this.mainGrid.Visibility = System.Windows.Visibility.Visible;
            });
        }

        private void btnLowBattery_Click(object sender, RoutedEventArgs e)
        {
            Logger.Instance.LogDebug($"LowBatteryAlert: Closed Manually at {DateTime.Now}");
            // Hides instead of closing, so the window object stays usable for a later Show.
            this.Hide();
        }
    }
}
