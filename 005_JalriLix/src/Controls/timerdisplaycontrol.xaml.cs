/*
 * Shows the clock and countdown timer as a separate window driven by an ITimerViewModel, which it
 * takes from DataContext when Loaded fires. Events from the view model switch the AM/PM highlight,
 * show or hide the AM/PM section and move TimerElement between visual states. In return, the
 * window hands itself and its title to the view model. Each time the window is activated, it marks
 * itself and every parent window as non-activating through Win32 calls, and when its alert
 * storyboards finish it reports back to the view model if that is a MainViewModel. Dispose depends
 * on Loaded having run, because it unsubscribes through the view model that Loaded stored.
 */
using System;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using FenleRix.Util;
using JalriLix.ViewModel;

namespace JalriLix.Controls
{
    public partial class TimerDisplayControl : Window, IDisposable
    {
        /// <summary>
        /// GWL_EXSTYLE is the index that GetWindowLong and SetWindowLong use for the extended
        /// window style, and WS_EX_NOACTIVATE is the bit OnActivated ORs into it.
        /// </summary>
        const int GWL_EXSTYLE = -20;
        const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>
        /// Stays null until Loaded assigns it from DataContext.
        /// </summary>
        private ITimerViewModel _timerVm;
        #region Dll Imports
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        #endregion

        public TimerDisplayControl()
        {
            InitializeComponent();
            Loaded += TimerDisplayControl_Loaded;
        }

        private System.Timers.Timer _timer;

        /// <summary>
        /// DataContext must implement ITimerViewModel: another type makes the cast throw, and a
        /// null DataContext fails at the first subscription.
        /// </summary>
        private void TimerDisplayControl_Loaded(object sender, RoutedEventArgs e)
        {
            _timerVm = (ITimerViewModel)DataContext;
            _timerVm.PM += vm_PM;
            _timerVm.AM += vm_AM;
            _timerVm.ShowAM += vm_ShowAM;
            _timerVm.HideAM += vm_HideAM;
            _timerVm.StateChanged += Vm_TimerStateChanged;
            _timerVm.TimerWindowTitle = this.Title;
            _timerVm.TimerWindow = this;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            Logger.Instance.LogDebug("OnActivated is called on timer window");

            var windowHelper = new WindowInteropHelper(this);
            // Walks from this window's handle up through each parent until GetParent returns zero,
            // ORing WS_EX_NOACTIVATE into every extended style so that clicking the window does
            // not make it the foreground window; repeating this on later activations changes
            // nothing, since the bit is already set.
            for (var p = windowHelper.Handle; p != IntPtr.Zero; p = GetParent(p))
            {
                var extendedStyle = GetWindowLong(p, GWL_EXSTYLE);
                SetWindowLong(p, GWL_EXSTYLE, extendedStyle | WS_EX_NOACTIVATE);
            }
        }

        /// <summary>
        /// Removes the five handlers that Loaded added so the view model stops calling into this
        /// window; it does not close the window.
        /// </summary>
        public void Dispose()
        {
            _timerVm.PM -= vm_PM;
            _timerVm.AM -= vm_AM;
            _timerVm.ShowAM -= vm_ShowAM;
            _timerVm.HideAM -= vm_HideAM;
            _timerVm.StateChanged -= Vm_TimerStateChanged;
        }

        #region Event Handlers

        /// <summary>
        /// Unlike the AM/PM colour and state handlers, these two set Visibility directly rather
        /// than queuing the change on the dispatcher.
        /// </summary>
        private void vm_HideAM(Object sender, EventArgs e)
        {
            AMPMSection.Visibility = Visibility.Collapsed;
        }

        private void vm_ShowAM(Object sender, EventArgs e)
        {
            AMPMSection.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows AM in solid white and PM in white at alpha 85 of 255, about one-third opacity; the
        /// change is queued on the application dispatcher so it runs on the UI thread.
        /// </summary>
        private void vm_AM(Object sender, EventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    AM.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    PM.Foreground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(85, 255, 255, 255));
                }
                catch (Exception)
                {
                    //catch silently in case timer window is closing but I could not trap this in the application events to unsubscribe. 
                }
            }));
        }

        /// <summary>
        /// Mirror of vm_AM, with PM in solid white and AM dimmed to alpha 85.
        /// </summary>
        private void vm_PM(Object sender, EventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    PM.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    AM.Foreground = new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Color.FromArgb(85, 255, 255, 255));
                }
                catch (Exception)
                {
                    //catch silently in case timer window is closing but I could not trap this in the application events to unsubscribe. 
                }
            }));
        }
        /// <summary>
        /// Queued on the dispatcher like the colour changes; it moves TimerElement to the visual
        /// state named in the event, with transitions only if the event asks for them.
        /// </summary>
        private void Vm_TimerStateChanged(object sender, StateChangedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    Logger.Instance.LogDebug("Vm_TimerStateChanged to " + e.StateName);
                    VisualStateManager.GoToElementState(TimerElement, e.StateName, e.UseTransitions);
                }
                catch (Exception)
                {
                    //catch silently in case timer window is closing but I could not trap this in the application events to unsubscribe. 
                }
            }));
        }

        #endregion
        /// <summary>
        /// Set when a left-button drag starts and cleared on mouse up.
        /// </summary>
        private bool _bDragIsOn;

        private void TimerDisplayControl_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                _bDragIsOn = true;
                // DragMove moves the window with the pointer until the button is released, and it
                // requires the left button to be down, which is why only the left button starts
                // it.
                DragMove();
            }
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Minimizing triggers OnStateChanged, which applies the normal-size styles because the
            // new state is not Maximized.
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Maximized gives the six digit and colon texts and the two alert texts their large style
        /// resources, while Normal and Minimized both restore the regular ones;
        /// SetResourceReference keeps the lookup dynamic, so later changes to those resources still
        /// apply.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            //change timer displays according to size of timer window.
            if (WindowState == WindowState.Maximized)
            {
                this.HourDigits.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigitsInMaximizeMode");
                this.Colon.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigitsInMaximizeMode");
                this.MinutesDigits.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigitsInMaximizeMode");
                this.TimerMinutes.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigitsInMaximizeMode");
                this.TimerColon.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigitsInMaximizeMode");
                this.TimerSeconds.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigitsInMaximizeMode");
                this.TimerAlertElementText.SetResourceReference(
                    StyleProperty, "TimerAlertTextLarge");
                this.ClockAlertElementText.SetResourceReference(
                    StyleProperty, "ClockAlertTextLarge");
            }
            else
            {
                this.HourDigits.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigits");
                this.Colon.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigits");
                this.MinutesDigits.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigits");
                this.TimerMinutes.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigits");
                this.TimerColon.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigits");
                this.TimerSeconds.SetResourceReference(
                    StyleProperty, "GarlanixTextTimerDigits");
                this.TimerAlertElementText.SetResourceReference(
                    StyleProperty, "TimerAlertText");
                this.ClockAlertElementText.SetResourceReference(
                    StyleProperty, "ClockAlertText");
            }
        }

        private void TimerDisplayControl_OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _bDragIsOn = false;
        }

        /// <summary>
        /// Runs when the low-battery storyboard finishes; the view model is told only if it is a
        /// MainViewModel, so other ITimerViewModel implementations get no notice.
        /// </summary>
        private void SbLowBatteryAlert_Completed(object sender, EventArgs e)
        {
            //[SO-816] This is a good spot to track the low battery alert animation is already reached, because if encouter true low battery state,
            // it will reach to this animation only then go back to fine battery state.
            Logger.Instance.LogInfo("[Analytics] Adding this thing to know when the battery alert happened.");
            if (_timerVm is MainViewModel vm)
            {
                vm.BatteryAlertComplete();
            }
        }

        /// <summary>
        /// Same pattern for the timer alert storyboard, which reports TimerAlertComplete to a
        /// MainViewModel.
        /// </summary>
        private void SbTimerAlert_Completed(object sender, EventArgs e)
        {
            Logger.Instance.LogInfo("[Analytics] Adding this thing to know when the timer alert happened.");
            if (_timerVm is MainViewModel vm)
            {
                vm.TimerAlertComplete();
            }
        }

        /// <summary>
        /// A finished clock alert returns the view model to its neutral state instead of reporting
        /// an alert completion.
        /// </summary>
        private void SbClockAlert_Completed(object sender, EventArgs e)
        {
            Logger.Instance.LogInfo("[Analytics] Adding this thing to know when the clock alert happened.");
            if (_timerVm is MainViewModel vm)
            {
                vm.ReturnToNeutralState();
            }
        }
    }
}
