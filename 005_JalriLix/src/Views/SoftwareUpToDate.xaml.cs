/*
 * Shows an up-to-date popup at the bottom-right of the primary screen's working area, repositioned
 * after each render at idle priority and hidden on click.
 */
using FenleRix.Util;
using JalriLix;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for SoftwareUpToDate.xaml
    /// </summary>
    public partial class SoftwareUpToDate : Window
    {
        public SoftwareUpToDate()
        {
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext dc)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)delegate ()
            {
                var area = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                var matrix = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                var corner = matrix.Transform(new System.Windows.Point(area.Right, area.Bottom));
                // Subtracting ActualWidth plus 20 keeps the right edge 20 units left of the
                // working-area corner, while the bottom edge sits on it.
                this.Left = corner.X - this.ActualWidth - 20;
                this.Top = corner.Y - this.ActualHeight;
                this.Topmost = true;
                this.mainGrid.Visibility = System.Windows.Visibility.Visible;
            });
        }

        private void SoftwareUpToDate_Click(object sender, RoutedEventArgs e)
        {
            // Hiding rather than closing keeps the instance valid for showing again.
            this.Hide();
        }
    }
}
