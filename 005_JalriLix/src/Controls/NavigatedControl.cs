/*
 * Base class for navigable user controls: pressing the back button raises a bubbling
 * BackButtonClicked routed event so an ancestor can navigate back, then hides the back button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JalriLix.ViewModel;

namespace JalriLix.Controls
{
    public class NavigatedControl : UserControl
    {
        public static readonly RoutedEvent BackButtonClickedEvent =
            EventManager.RegisterRoutedEvent("BackButtonClicked",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NavigatedControl));

        public event RoutedEventHandler BackButtonClicked
        {
            add { AddHandler(BackButtonClickedEvent, value); }
            remove { RemoveHandler(BackButtonClickedEvent, value); }
        }

        protected void BackButtonPressed(object sender, MouseButtonEventArgs e)
        {
            var eventArgs = new RoutedEventArgs(NavigatedControl.BackButtonClickedEvent);
            RaiseEvent(eventArgs);
            // Any data context other than a MainViewModel, including null, leaves the back
            // button's visibility unchanged.
            var vm = DataContext as MainViewModel;
            if (vm != null)
                vm.IsBackButtonVisible = false;
        }
    }
}
