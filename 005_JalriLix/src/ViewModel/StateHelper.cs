/*
 * Drives a control's visual state from a string attached property: when State changes on an
 * element, the callback calls VisualStateManager.GoToState with that name, with transitions on.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace JalriLix.ViewModel
{
    public class StateHelper:DependencyObject
    {
        public static readonly DependencyProperty StateProperty =
          DependencyProperty.RegisterAttached("State", typeof(string), typeof(StateHelper), new PropertyMetadata("Normal",
              new PropertyChangedCallback(StateChanged)));

        /// <summary>
        /// This runs only when the value changes, so the default "Normal" on its own triggers no
        /// transition. A null new value is ignored, and any exception from the state change is
        /// discarded.
        /// </summary>
        internal static void StateChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                string stateName = (string)args.NewValue;
                if (args.NewValue != null)
                {
                    System.Windows.VisualStateManager.GoToState(target as Control, stateName, true);
                }
            }
            catch (Exception )
            {
            }
        }

        public static void SetState(DependencyObject obj, string value)
        {
            obj.SetValue(StateProperty, value);
        }

        public static string GetState(DependencyObject obj)
        {
            return (string)obj.GetValue(StateProperty);
        }
    }
}
