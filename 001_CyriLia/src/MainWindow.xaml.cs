/*
 * Code-behind for a WPF onboarding window built around one Onboarding object, which is the
 * window's DataContext and the source of its events. The constructor starts an external executable
 * when no CalreTix process is running, reads command-line flags and asks the manager to enumerate
 * devices. Loaded then subscribes to the onboarding's events, starts it and works out the scale
 * factors that fit the canvas to the primary screen. State changes play storyboards named after
 * the state type plus Entry or Exit; errors pause those storyboards and fill a two-button panel
 * whose click handlers are rebuilt for each error. Button clicks and keys move the onboarding with
 * SetState, and closing reports the final state to analytics and the manager before disposing the
 * onboarding.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using FenleRix.IPC.Types;
using FenleRix.Util;
using TaltaRel;
using Screen = System.Windows.Forms.Screen;
using DeviceTypeSelected = TaltaRel.Interop.DeviceTypeSelected;
using Utils;
using Utils.Converters;

namespace CyriLia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Dependency properties that mirror values from the onboarding object onto the window;
        /// each is private and written only from this class's event handlers or key handler.
        /// </summary>
        private static DependencyProperty IsBLEDeviceConnectedProperty =
            DependencyProperty.Register("IsBLEDeviceConnected", typeof(bool), typeof(MainWindow),
                new FrameworkPropertyMetadata(false));

        private static DependencyProperty DeviceConnectionTypeProperty =
            DependencyProperty.Register("DeviceConnectionType", typeof(ConnectionType), typeof(MainWindow),
                new FrameworkPropertyMetadata(ConnectionType.None));

        private static DependencyProperty DeviceColorProperty =
            DependencyProperty.Register("DeviceColor", typeof(DeviceColor), typeof(MainWindow),
                new FrameworkPropertyMetadata(DeviceColor.Slate));

        /// <summary>
        /// Backs the ReceiverColor property below with a default of Black; nothing in this class
        /// assigns it.
        /// </summary>
        private static DependencyProperty ReceiverColorProperty =
            DependencyProperty.Register("ReceiverColorProperty", typeof(ReceiverColor), typeof(MainWindow),
                new FrameworkPropertyMetadata(ReceiverColor.Black));

        /// <summary>
        /// Set by the connection-type handler, true exactly when the connection type involves
        /// Bluetooth or BLE.
        /// </summary>
        private bool IsBLEDeviceConnected
        {
            get { return (bool) GetValue(IsBLEDeviceConnectedProperty); }
            set { SetValue(IsBLEDeviceConnectedProperty, value); }
        }

        private ConnectionType DeviceConnectionType
        {
            get { return (ConnectionType) GetValue(DeviceConnectionTypeProperty); }
            set { SetValue(DeviceConnectionTypeProperty, value); }
        }

        private DeviceColor DeviceColor
        {
            get { return (DeviceColor) GetValue(DeviceColorProperty); }
            set { SetValue(DeviceColorProperty, value); }
        }

        private ReceiverColor ReceiverColor
        {
            get { return (ReceiverColor) GetValue(ReceiverColorProperty); }
            set { SetValue(ReceiverColorProperty, value); }
        }

        /// <summary>
        /// The single onboarding instance for this window's lifetime; it is disposed in OnClosing.
        /// </summary>
        readonly Onboarding _onboarding = new Onboarding();
        /// <summary>
        /// Last error shown, used to drop repeated raises of the same error; it starts at the
        /// enum's default value.
        /// </summary>
        OnboardingError   _currentError;

        /// <summary>
        /// Captured once at construction; all later size and scale maths uses this screen, even if
        /// the window moves to another monitor.
        /// </summary>
        readonly Screen     _currentMonitor;
        /// <summary>
        /// Set by the showmenu command-line flag; when true, closing the window asks the onboarding
        /// to show the UI main menu.
        /// </summary>
        public   bool       ShowMenuOnClose = false;

        /// <summary>
        /// Load and key handlers are attached here, but onboarding events are attached only in
        /// Loaded, so anything the onboarding raises during construction reaches no window handler.
        /// </summary>
        public MainWindow()
        {
            _currentMonitor = Screen.PrimaryScreen;
            Loaded += OnboardingWindow_Loaded;
            KeyDown += OnboardingWindow_KeyDown;
            // The UI is launched only when no process named CalreTix is running. Any
            // process with that name counts as the UI.
            var processes = Process.GetProcessesByName("CalreTix");
            // An empty result means no process with that name exists, so the onboarding launches
            // its executable itself.
            if (processes.Length == 0)
            {
                Logger.Instance.LogInfo("UI not detected while launching the OnBoarding - launching UI");
                _onboarding.StartJalriLixExe();
            }
            // Must run before any close so ShowMenuOnClose is already set when OnClosing reads it.
            HandleCommandLineArguments(Environment.GetCommandLineArgs());
            // The enumeration request goes out before Loaded; the resulting state is caught up
            // later by the explicit StateChanged call in Loaded.
            PostToMgr.SendEnumerateDevices();
        }

        /// <summary>
        /// Runs the base handler first, then the menu request, analytics and manager notification,
        /// and disposes last, because the analytics and notification both read _onboarding.State.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            Logger.Instance.LogInfo($"ShowMenuOnClose: {ShowMenuOnClose}  App.forceFullPath:{App.forceFullPath}");
            // Any one of the window flag or the two App flags is enough to show the main menu on
            // close.
            if (ShowMenuOnClose ||App.forceFullPath || App.beginTourSkipDevicePicker)
            {
                _onboarding.ShowUIMainMenu();
            }
            // Takes the second dot-separated segment of the state's string form; for a string such
            // as X.ChargeState that is ChargeState. The string must contain at least one dot, or
            // index 1 is out of range.
            var stateName = _onboarding.State.ToString().Split('.');
            CollectOnboardingStateAnalytics(stateName[1]);
            // Unlike the analytics call, the manager receives the full, unsplit state string.
            PostToMgr.SendOnBoardingClosingState(_onboarding.State.ToString());
            // Disposal happens inside OnClosing, so nothing in this window may use _onboarding
            // after the window starts to close.
            _onboarding.Dispose();
        }

        /// <summary>
        /// Maps a state name to its analytics label; matching is case-insensitive because of
        /// ToLower, and a name with no case sends nothing at all.
        /// </summary>
        private void CollectOnboardingStateAnalytics(string onboardingState)
        {
            switch (onboardingState.ToLower())
            {
                case "introducingstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("introducing_state");
                    break;
                case "devicepickerstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("devicepicker_state");
                    break;
                case "chargestate":
                    UIToAnalyticsMethods.SendOnboardingClosing("charge_state");
                    break;
                case "chargingstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("charging_state");
                    break;
                case "chargedstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("charged_state");
                    break;
                case "pulsingstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("pulsing_state");
                    break;
                // The splash state is reported under the same label as the introducing state.
                case "splashstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("introducing_state");
                    break;
                case "plugreceiverstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("plug_receiver_state");
                    break;
                case "turnonbluetoothstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("turn_on_bluetooth_state");
                    break;
                case "holdbuttonsstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("hold_buttons_state");
                    break;
                case "connectstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("connect_state");
                    break;
                case "connectedstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("connected_state");
                    break;
                case "starttourstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("start_tour_state");
                    break;
                case "nextslidestate":
                    UIToAnalyticsMethods.SendOnboardingClosing("next_slide_state");
                    break;
                case "previousslidestate":
                    UIToAnalyticsMethods.SendOnboardingClosing("previous_slide_state");
                    break;
                case "cursorstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("cursor_state");
                    break;
                case "linkstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("link_state");
                    break;
                // Both presentation states report the same presentation_state label.
                case "presentationstartstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("presentation_state");
                    break;
                case "presentationstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("presentation_state");
                    break;
                case "gotbasicsstate":
                    UIToAnalyticsMethods.SendOnboardingClosing("got_basics_state");
                    break;
            }
        }

        /// <summary>
        /// Fit values for the onboarding canvas against the primary screen; they are computed once
        /// in Loaded and keep their zero defaults until then.
        /// </summary>
        public double ScaleXMax { get; private set; }
        public double ScaleYMax { get; private set; }
        public double TranslateXMax { get; private set; }
        public double TranslateYMax { get; private set; }
        public double TopMarginHeightForFinalCircle { get; private set; }

        void OnboardingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers and DataContext are attached before Start, so events raised and state
            // entered during Start are not missed. A state entered before Loaded (the constructor
            // already asked for enumeration) is shown once StateChanged has its handler.
            _onboarding.DeviceConnectionTypeChanged += _onboarding_DeviceConnectionTypeChanged;
            _onboarding.DeviceColorChanged += _onboarding_ColorChanged;
            _onboarding.Error += _onboarding_Error;
            _onboarding.StateChanged += _onboarding_StateChanged;
            // Called once by hand with a null old state, so only the current state's Entry
            // storyboard plays, covering a state that was entered before the handler was attached.
            _onboarding_StateChanged(null, _onboarding.State);
            _onboarding.BringToFrontEvent += _onboarding_BringToFrontEvent;
            this.DataContext = _onboarding;

            // Kick things off
            _onboarding.Start();
            _onboarding.CheckIPC();

            // Null before the window has a presentation source; the scale factors below then fall
            // back to 1.
            var source = PresentationSource.FromVisual(this);

            // M11 and M22 convert device pixels into device-independent units; at 150% scaling
            // both are 1/1.5, about 0.667.
            var scaleX = source?.CompositionTarget != null
                ? source.CompositionTarget.TransformFromDevice.M11
                : 1;
            var scaleY = source?.CompositionTarget != null
                ? source.CompositionTarget.TransformFromDevice.M22
                : 1;

            // Screen bounds are in device pixels, so this gives the screen in device-independent
            // units; a 1920x1080 screen at 150% becomes 1280x720.
            var height = _currentMonitor.Bounds.Height * scaleY;
            var width  = _currentMonitor.Bounds.Width * scaleX;
            var widthOnboardingCanvasActual = BosphorusOnboardingCanvas.ActualWidth;
            var heightOnboardingCanvasActual = BosphorusOnboardingCanvas.ActualHeight;

            // Ratio of screen to canvas size per axis; a 640x360 canvas on a 1280x720 screen gives
            // 2 and 2. A zero canvas size gives infinity, since double division does not throw.
            ScaleXMax = width / widthOnboardingCanvasActual;
            ScaleYMax = height / heightOnboardingCanvasActual;

            // Subtracts the screen size in device pixels from the canvas size in
            // device-independent units, then scales; with a 640-wide canvas on a 1920-pixel screen
            // at 0.667 this is about -853.
            TranslateXMax = (widthOnboardingCanvasActual - _currentMonitor.Bounds.Width) * scaleX;
            TranslateYMax = (heightOnboardingCanvasActual - _currentMonitor.Bounds.Height) * scaleY;

            // Keeps the smaller scale on both axes so the canvas fits in both directions, and
            // takes that axis's translate with it; a canvas of 800x400 on 1280x720 gives 1.6 and
            // 1.8, so both become 1.6.
            if (ScaleXMax < ScaleYMax)
            {
                ScaleYMax = ScaleXMax;
                TranslateYMax = TranslateXMax;
            }
            else
            {
                ScaleXMax = ScaleYMax;
                TranslateXMax = TranslateYMax;
            }

            // The window height left after the canvas is scaled by ScaleXMax, plus 20; for a
            // 720-high window with a 360-high canvas scaled by 2 this is 20.
            TopMarginHeightForFinalCircle = ActualHeight - BosphorusOnboardingCanvas.ActualHeight * ScaleXMax + 20;
        }

        /// <summary>
        /// Raised by the onboarding to bring this window to the foreground.
        /// </summary>
        private void _onboarding_BringToFrontEvent(object sender, EventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// Keyboard shortcuts for the current state; every exception inside is logged at debug
        /// level and swallowed, so a failing state call never escapes the key event.
        /// </summary>
        void OnboardingWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Logger.Instance.LogDebug($"OnboardingWindow_KeyDown : {e.Key}");
                switch (e.Key)
                {
                    // Right and Left send the same Next and Back presses that the device buttons
                    // would deliver to the current state.
                    case Key.Right:
                        if (_onboarding != null && _onboarding.State != null)
                        {
                            _onboarding.State.ButtonPress(BosphorusButton.Next);
                        }
                        break;
                    case Key.Left:
                        if (_onboarding != null && _onboarding.State != null)
                        {
                            _onboarding.State.ButtonPress(BosphorusButton.Back);
                        }
                        break;
                    // The 0 key jumps straight to the Charged state, skipping the charging steps.
                    case Key.D0:
                        if (_onboarding != null && _onboarding.State != null)
                        {
                            _onboarding.SetState(_onboarding.Charged);
                        }
                        break;
                    // The C key cycles the window's own color property: Gold becomes Slate, Slate
                    // becomes the silver value, silver becomes Gold, and Red stays Red. The
                    // onboarding's color is not changed.
                    case Key.C:
                        switch (DeviceColor)
                        {
                            case DeviceColor.AppleSilver:
                                DeviceColor = DeviceColor.Gold;
                                break;
                            case DeviceColor.Gold:
                                DeviceColor = DeviceColor.Slate;
                                break;
                            case DeviceColor.Slate:
                                DeviceColor = DeviceColor.AppleSilver;
                                break;
                            case DeviceColor.Red:
                                DeviceColor = DeviceColor.Red;
                                break;
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace is not kept.
                Logger.Instance.LogDebug(
                    $"Exception occured while handling the Onboarding keydown event, exception message:{ex.Message}");
            }
        }

        /// <summary>
        /// Copies the onboarding's connection type into the window, then derives the BLE flag from
        /// it.
        /// </summary>
        void _onboarding_DeviceConnectionTypeChanged(object sender, EventArgs e)
        {
            DeviceConnectionType = _onboarding.DeviceConnectionType;
            // Bluetooth, UsbAndBluetooth and BleFromAdvertisement count as BLE connections; every
            // other type, None included, clears the flag.
            if (DeviceConnectionType == ConnectionType.Bluetooth || DeviceConnectionType == ConnectionType.UsbAndBluetooth || DeviceConnectionType == ConnectionType.BleFromAdvertisement)
            {
                IsBLEDeviceConnected = true;
            }
            else
            {
                IsBLEDeviceConnected = false;
            }
        }

        /// <summary>
        /// Copies the color from the onboarding; a later press of C in the key handler can override
        /// it until the next change event.
        /// </summary>
        void _onboarding_ColorChanged(object sender, EventArgs e)
        {
            DeviceColor = _onboarding.DeviceColor;
        }

        /// <summary>
        /// Plays the old state's Exit storyboard, then the new state's Entry storyboard, and tells
        /// the new state when its entry has finished. Storyboards are found by resource key, the
        /// state's type name plus Exit or Entry. If neither exists, or only an Exit exists,
        /// AnimationCompleted is never called.
        /// </summary>
        void _onboarding_StateChanged(OnboardingState oldState, OnboardingState newState)
        {
            // With a null old state, as in the call from Loaded, no exit is looked up.
            string oldStateExitResourceName = null, newStateEntryResourceName = null;

            if (oldState != null)
            {
                oldStateExitResourceName = oldState.GetType().Name + "Exit";
            }

            if (newState != null)
            {
                newStateEntryResourceName = newState.GetType().Name + "Entry";
            }

            // TryFindResource gives null for a missing key, and the as cast gives null for a
            // resource that is not a Storyboard, so a state may have either animation, both or
            // neither.
            var oldStateExit = oldStateExitResourceName != null ? TryFindResource(oldStateExitResourceName) as Storyboard : null;
            var newStateEntry = newStateEntryResourceName != null ? TryFindResource(newStateEntryResourceName) as Storyboard : null;

            // The handlers are declared before they are assigned so each lambda can refer to
            // itself and unsubscribe.
            EventHandler entryCompleted = null, exitCompleted = null;

            if (oldStateExit != null)
            {
                // Storyboards are shared resources that are begun again on later transitions, so
                // each Completed handler removes itself first; otherwise an old transition's
                // handler would run again on the next Begin.
                exitCompleted = (sender, e) =>
                {
                    oldStateExit.Completed -= exitCompleted;

                    // If another state change happened while the exit was playing,
                    // _onboarding.State no longer equals newState, and this stale entry is
                    // skipped.
                    if (newStateEntry != null && _onboarding.State == newState)
                    {
                        entryCompleted = (sender_, e_) =>
                        {
                            newStateEntry.Completed -= entryCompleted;
                            if (newState != null)
                            {
                                newState.AnimationCompleted();
                            }
                        };

                        newStateEntry.Completed += entryCompleted;
                        newStateEntry.Begin();
                    }
                };

                // Subscribe before Begin, so a completion cannot be missed.
                oldStateExit.Completed += exitCompleted;
                oldStateExit.Begin();
            }
            else if (newStateEntry != null)
            {
                // If there's no exit for the current state but there is an entry then just play the entry.
                entryCompleted = (sender, e) =>
                {
                    // Same self-removal as above, so a later reuse of this storyboard does not
                    // call this state's AnimationCompleted again.
                    newStateEntry.Completed -= entryCompleted;

                    // newState is not null here, because newStateEntry is only found when newState
                    // is not null.
                    newState.AnimationCompleted();
                };

                newStateEntry.Completed += entryCompleted;
                newStateEntry.Begin();
            }
        }

       

        /// <summary>
        /// Shows or hides the error overlay for a state. A repeat of the current error returns at
        /// once, so the same error raised twice in a row is ignored until a different value, such
        /// as None, arrives. State storyboards are looked up with FindResource, which throws when
        /// the Entry or Exit key is missing, unlike the lookup in the state-change handler.
        /// </summary>
        void _onboarding_Error(OnboardingState state, OnboardingError error)
        {
            if (_currentError == error)
            {
                return;
            }
            _currentError = error;
            LocalizationRegionConverter localizationRegionConverter = new LocalizationRegionConverter();
            // The support-page resource string is passed through the region converter, and the
            // result is later opened by the device-problem buttons when it is not blank.
            var supportUrl = localizationRegionConverter.Convert(null, typeof(string),CyriLia.Properties.Resources.SpotlightSupportPage, null).ToString();
            var stateEntry = (Storyboard) FindResource($"{state.GetType().Name}Entry");
            var stateExit = (Storyboard) FindResource($"{state.GetType().Name}Exit");
            
            // None closes the overlay and resumes the state's storyboards, which were paused when
            // the error was shown.
            if (error == OnboardingError.None)
            {
                var errorExit = (Storyboard) FindResource("ErrorExit");

                errorExit.Begin();
                // Resuming both storyboards, not beginning them, lets each continue from where the
                // pause stopped it.
                stateEntry.Resume();
                stateExit.Resume();
                return;
            }
            
            // Every click handler, including any attached from markup, is removed from both panel
            // buttons before the new handlers for this error are added, so earlier errors leave no
            // actions behind.
            RemoveClickEvent(ErrorPanelFirstButton);
            RemoveClickEvent(ErrorPanelSecondButton);

            switch (error)
            {
                case OnboardingError.ConnectTimeout:
                    ErrorPanelTitleText.Text = CyriLia.Properties.Resources.Connect_Timeout_Title;
                    ErrorPanelContentText.Visibility = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content = CyriLia.Properties.Resources.Connect_Timeout_BTN_1;
                    // Each button handler clears both buttons first, so one click cannot run a
                    // second action and the panel is left with no handlers until the next error.
                    ErrorPanelFirstButton.Click += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.Charge);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content = CyriLia.Properties.Resources.Connect_Timeout_BTN_2;
                    ErrorPanelSecondButton.Click += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.Connect, null, true);
                    };
                    break;

                case OnboardingError.ConnectTimeoutDeviceProblem:
                    ErrorPanelTitleText.Text     = CyriLia.Properties.Resources.DeviceProblemText;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.DeviceProblemVisitSupport;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        // A blank URL skips the browser launch, but the window still goes through
                        // the close path.
                        if (!String.IsNullOrWhiteSpace(supportUrl))
                        {
                            Process.Start(supportUrl);
                        }
                        // Called with null event arguments; it does not close the window when IPC
                        // was not set up.
                        CloseButton_Click(this, null);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.TryAgain;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.Connect, null, true);
                    };

                    break;

                case OnboardingError.PlugCableTimeout:
                    ErrorPanelTitleText.Text = CyriLia.Properties.Resources.Plug_Timeout_Title;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.Plug_Timeout_BTN_1;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        // Retrying the cable goes through the same attempt counter as the
                        // on-screen button, so a second attempt leads to the Pulsing state.
                        CablePluggedButton_Click(this, null);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.Plug_Timeout_BTN_2;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.Charge, null, true);
                    };

                    break;
                case OnboardingError.PlugReceiverTimeout:
                    ErrorPanelTitleText.Text = CyriLia.Properties.Resources.Plug_Receiver_Timeout;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.Plug_Timeout_BTN_1;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        // Moves to a follow-up error without leaving the panel; the new error
                        // differs from _currentError, so it is shown, pausing the PlugReceiver
                        // state's storyboards.
                        _onboarding_Error(_onboarding.PlugReceiver, OnboardingError.PlugReceiverDeviceProblem);
                    };

                     ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.Pairing_Timeout_BTN_2;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.PlugReceiver, null, true);
                    };
                    break;

                case OnboardingError.PlugReceiverDeviceProblem:
                    ErrorPanelTitleText.Text     = CyriLia.Properties.Resources.DeviceProblemText;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.DeviceProblemVisitSupport;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        if (!String.IsNullOrWhiteSpace(supportUrl))
                        {
                            Process.Start(supportUrl);
                        }
                        CloseButton_Click(this, null);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.TryAgain;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.PlugReceiver, null, true);
                    };

                    break;

                case OnboardingError.PairingTimeout:
                    ErrorPanelTitleText.Text = CyriLia.Properties.Resources.Pairing_Timeout_Title;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.Plug_Timeout_BTN_1;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        // Leads to the blinking question as a new error, tied to the HoldButtons
                        // state.
                        _onboarding_Error(_onboarding.HoldButtons, OnboardingError.PairingTimeoutBlinking);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.Pairing_Timeout_BTN_2;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.HoldButtons, null, true);
                    };

                    break;

                case OnboardingError.PairingTimeoutBlinking:
                    ErrorPanelTitleText.Text = CyriLia.Properties.Resources.Pairing_Timeout_Blinking;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.Pairing_Timeout_BTN_1;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.HoldButtons, null, true);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.ButtonTextNo;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        // If more than one charging attempt has been counted, the answer No leads
                        // to the device-problem panel; otherwise the user goes back to charging.
                        if (_onboarding.ChargingAttemptCount > 1)
                        {
                            _onboarding_Error(_onboarding.HoldButtons, OnboardingError.PairingTimeoutDeviceProblem);
                        }
                        else
                        {
                            _onboarding.SetState(_onboarding.Charge, null, true);
                        }
                    };

                    break;

                case OnboardingError.PairingTimeoutDeviceProblem:
                    ErrorPanelTitleText.Text     = CyriLia.Properties.Resources.DeviceProblemText;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.Pairing_Connect_Via_Receiver;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.PlugReceiver, null, true);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.TryAgain;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.HoldButtons, null, true);
                    };

                    break;

                // This error hides both buttons and shows body text, so the panel stays until the
                // onboarding raises a different error, for example None.
                case OnboardingError.PresenterDeparted:
                    ErrorPanelTitleText.Text = CyriLia.Properties.Resources.Presenter_Departed_Title;

                    ErrorPanelContentText.Text = CyriLia.Properties.Resources.Presenter_Departed_Content;
                    ErrorPanelContentText.Visibility    = Visibility.Visible;

                    ErrorPanelFirstButton.Visibility  = Visibility.Collapsed;
                    ErrorPanelSecondButton.Visibility = Visibility.Collapsed;
                    break;
                case OnboardingError.DeviceProblem:
                    ErrorPanelTitleText.Text = CyriLia.Properties.Resources.DeviceProblemText;
                    ErrorPanelContentText.Visibility    = Visibility.Collapsed;

                    ErrorPanelFirstButton.Visibility = Visibility.Visible;
                    ErrorPanelFirstButton.Content    = CyriLia.Properties.Resources.DeviceProblemVisitSupport;
                    ErrorPanelFirstButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        if (!String.IsNullOrWhiteSpace(supportUrl))
                        {
                            Process.Start(supportUrl);
                        }
                        CloseButton_Click(this, null);
                    };

                    ErrorPanelSecondButton.Visibility = Visibility.Visible;
                    ErrorPanelSecondButton.Content    = CyriLia.Properties.Resources.TryAgain;
                    ErrorPanelSecondButton.Click      += (sender, e) =>
                    {
                        RemoveClickEvent(ErrorPanelFirstButton);
                        RemoveClickEvent(ErrorPanelSecondButton);
                        _onboarding.SetState(_onboarding.Charge, null, true);
                    };
                    break;
            }

            // Runs for every error except None; the state animations freeze while the ErrorEntry
            // storyboard plays.
            stateEntry.Pause();
            stateExit.Pause();
            var enterError = (Storyboard) FindResource("ErrorEntry");
            enterError.Begin();
        }
        

        /// <summary>
        /// On ChargeState when trying to decide which kind of
        /// charging to do after plugging cable, the user can
        /// click on the button but they're loosing time.
        /// </summary>
        /// <param name="sender">ChargingCableObject</param>
        /// <param name="e">left-click pressed</param>
        void CablePluggedButton_Click(object sender, RoutedEventArgs e)
        {
            // The count only grows here and persists on the onboarding: from 0 the first click
            // makes it 1 and goes to Charging, the second makes it 2 and goes to Pulsing.
            _onboarding.ChargingAttemptCount++;
            if (_onboarding.ChargingAttemptCount > 1)
            {
                _onboarding.SetState(_onboarding.Pulsing);
            }
            else
            {
                _onboarding.SetState(_onboarding.Charging);
            }
        }

        /// <summary>
        /// Yes in the pulsing step goes back to charging.
        /// </summary>
        void PulsingStateYesButton_Click(object sender, RoutedEventArgs e)
        {
            _onboarding.SetState(_onboarding.Charging);
        }

        /// <summary>
        /// No in the pulsing step shows the device-problem panel, pausing the Pulsing state's
        /// storyboards.
        /// </summary>
        void PulsingStateNoButton_Click(object sender, RoutedEventArgs e)
        {
            _onboarding_Error(_onboarding.Pulsing, OnboardingError.DeviceProblem);
        }

        void LinkButton_Click(object sender, RoutedEventArgs e)
        {
            _onboarding.SetState(_onboarding.PresentationStart);
        }

        /// <summary>
        /// Closes the onboarding after telling the UI which device type to use as default, but only
        /// if IPC was set up; otherwise it only launches the executable and leaves the window open.
        /// </summary>
        void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_onboarding.IPCInstantiated)
            {
                _onboarding.StartJalriLixExe();
                return;
            }
            // With neither device available the default sent is Spotlight; otherwise the user's
            // pick is sent, whatever value DevicePickedByUser holds.
            if (!_onboarding.SpotlightDeviceAvailable && !_onboarding.BaffinDeviceAvailable)
            {
                Logger.Instance.LogInfo($"Device Type Selected in Onboarding :{(IntPtr) DeviceTypeSelected.Spotlight}");
                Interop.PostMessage(Interop.GetUIWindowHandle(), (int) ApplicationMessage.SelectDefaultDeviceType,
                    (IntPtr) DeviceTypeSelected.Spotlight, (IntPtr) 0);
            }
            else
            {
                Logger.Instance.LogInfo($"Device Type Selected in Onboarding :{_onboarding.DevicePickedByUser}");
                Interop.PostMessage(Interop.GetUIWindowHandle(), (int) ApplicationMessage.SelectDefaultDeviceType,
                    (IntPtr) _onboarding.DevicePickedByUser, (IntPtr) 0);
            }
            // Settings are restored before Close, and Close then runs OnClosing, which disposes
            // the onboarding.
            _onboarding.RestoreSettings();
            Close();
        }

        void NextSlideShortcut_Click(object sender, RoutedEventArgs e)
        {
            _onboarding.SetState(_onboarding.NextSlide);
        }

        void CursorShortcut_Click(object sender, RoutedEventArgs e)
        {
            _onboarding.SetState(_onboarding.Cursor);
        }

        void PresentationStartShortcut_Click(object sender, RoutedEventArgs e)
        {
            _onboarding.SetState(_onboarding.PresentationStart);
        }

        /// <summary>
        /// Reads a UIElement's routed-event handlers through reflection on a non-public property
        /// and method; an element with no handler store yields an empty array.
        /// </summary>
        private static RoutedEventHandlerInfo[] GetRoutedEventHandlers(UIElement element, RoutedEvent routedEvent)
        {
            // Get the EventHandlersStore instance which holds event handlers for the specified element.
            // The EventHandlersStore class is declared as internal.
            PropertyInfo eventHandlersStoreProperty =
                typeof(UIElement).GetProperty("EventHandlersStore",
                    BindingFlags.Instance | BindingFlags.NonPublic);
            // The store exists only after some handler has been added to the element, so null is
            // normal for a button that never had any.
            object eventHandlersStore = eventHandlersStoreProperty.GetValue(element, null);

            // If there are no event handlers currently attached to the element
            // just return an empty array.
            if (eventHandlersStore == null)
                return new RoutedEventHandlerInfo[] { };

            // Invoke the GetRoutedEventHandlers method on the EventHandlersStore instance 
            // for getting an array of the subscribed event handlers.
            MethodInfo getRoutedEventHandlers = eventHandlersStore.GetType().GetMethod(
                "GetRoutedEventHandlers", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Invoked by name through reflection; the result is cast straight to the handler array
            // type.
            RoutedEventHandlerInfo[] routedEventHandlers =
                (RoutedEventHandlerInfo[])getRoutedEventHandlers.Invoke(
                    eventHandlersStore, new object[] { routedEvent });

            return routedEventHandlers;
        }

        /// <summary>
        /// Strips every Click handler from a button, whatever added it, so the error panel can
        /// attach fresh lambdas that could not otherwise be removed by reference.
        /// </summary>
        private void RemoveClickEvent(Button b)
        {
            RoutedEventHandlerInfo[] handlers = GetRoutedEventHandlers(b, Button.ClickEvent);
            foreach (var handler in handlers)
            {
                // Each stored handler is the delegate that was added, so removing it by cast
                // succeeds for Click handlers of type RoutedEventHandler.
                b.Click -= (RoutedEventHandler) handler.Handler;
            }
        }

        /// <summary>
        /// Matching is a case-insensitive prefix test, so showmenu, ShowMenu or showmenu=1 all set
        /// the flag; other arguments, including the executable path, are ignored.
        /// </summary>
        private void HandleCommandLineArguments(string[] commandLineArguments)
        {
            foreach (var arg in commandLineArguments)
            {
                // A matching argument only sets the flag; the menu itself is shown later, in
                // OnClosing.
                if (arg.StartsWith("showmenu", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Instance.LogInfo("CyriLia Command-line Show UI parameter detected");
                    ShowMenuOnClose = true;
                }
            }
        }

        /// <summary>
        /// While the window is inactive, both overlays become 0.8 opaque to dim the content.
        /// </summary>
        private void MainWindow_OnDeactivated(object sender, EventArgs e)
        {
            DeactivatedWindowFullscreenBorder.Opacity = 0.8;
            DeactivatedWindowSmallscreenBorder.Opacity = 0.8;
        }
        
        /// <summary>
        /// Activation hides both overlays again.
        /// </summary>
        private void MainWindow_OnActivated(object sender, EventArgs e)
        {
            DeactivatedWindowFullscreenBorder.Opacity = 0;
            DeactivatedWindowSmallscreenBorder.Opacity = 0;
        }
       
        /// <summary>
        /// Records and posts the Spotlight pick, then continues the onboarding at the Introducing
        /// state; the window stays open.
        /// </summary>
        private void SpotlightButton_Click(object sender, RoutedEventArgs e)
        {
            _onboarding.DevicePickedByUser = DeviceTypeSelected.Spotlight;
            Logger.Instance.LogInfo($"Device Type Selected in Onboarding:{(IntPtr) DeviceTypeSelected.Spotlight}");
            Interop.PostMessage(Interop.GetUIWindowHandle(), (int)ApplicationMessage.SelectDefaultDeviceType,
                (IntPtr) DeviceTypeSelected.Spotlight, (IntPtr) 0);
            _onboarding.SetState(_onboarding.Introducing);
        }

        /// <summary>
        /// The Baffin pick ends onboarding at once: the pick is posted, the main menu is shown and
        /// settings are restored before the window closes.
        /// </summary>
        private void BaffinButton_Click(object sender, RoutedEventArgs e)
        {
            _onboarding.DevicePickedByUser = DeviceTypeSelected.Baffin;
            Logger.Instance.LogInfo($"Device Type Selected in Onboarding :{(IntPtr) DeviceTypeSelected.Baffin}");
            Interop.PostMessage(Interop.GetUIWindowHandle(), (int)ApplicationMessage.SelectDefaultDeviceType,
                (IntPtr) DeviceTypeSelected.Baffin, (IntPtr) 0);
            // OnClosing may ask for the main menu a second time when its own flags are set.
            _onboarding.ShowUIMainMenu();
            _onboarding.RestoreSettings();
            Close();
        }
    }
}
