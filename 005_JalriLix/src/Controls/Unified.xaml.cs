/*
 * Hosts a button and re-raises its click as the plain UnifiedButtonClick event for containing
 * code.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace JalriLix.Controls
{
    /// <summary>
    /// Interaction logic for Unified.xaml
    /// </summary>
    public partial class Unified : UserControl
    {
        public event EventHandler UnifiedButtonClick;

        public Unified()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The null-conditional call skips raising the event when nothing has subscribed.
            UnifiedButtonClick?.Invoke(this, new EventArgs());
        }
    }
}
