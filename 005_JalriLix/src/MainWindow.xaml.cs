/*
 * Runs the application's main window, which is reached from a tray icon: it shows and hides the
 * pop-up menu, switches between menu panes by visual states, and passes user and system signals on
 * to the MainViewModel it is given. Before InitializeComponent, the constructor subscribes to
 * hook, load and power events and registers two global events. After it, the constructor installs
 * the keyboard hook and handles command-line switches. Once the window is loaded, it becomes a
 * tool window, gets its handle tagged with UI_WINDOW_USERDATA, and routes onboarding messages
 * through WndProc. Other processes can set the named global events, waited on by the thread pool,
 * to make this app relaunch or exit. Input in presentation mode, from the hook or from IPC feature
 * events, reaches the view model through KeyDownWhileStartTimerPending.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Security.Cryptography;
using JalriLix.Util;
using JalriLix.ViewModel;
using CyriLia;
using static TaltaRel.Interop;
using System.Threading;
using System.Xml.Linq;
using JalriLix.Configuration;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Security.Principal;

namespace JalriLix
{
    public enum CursorEnumFromManager
    {
        Spotlight = 0x000097d2,
        Magnify = 0x000097e2,
        Circle = 0x00009802,
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml 
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds the most recent HookManager and is assigned only in InstallHook. If construction
        /// throws, the exception is only logged and the previous instance stays.
        /// </summary>
        private HookManager _hookManager;
        /// <summary>
        /// The same object as DataContext, cast once in the constructor. A DataContext that is not
        /// a MainViewModel makes that cast throw.
        /// </summary>
        MainViewModel vm;
    
        /// <summary>
        /// Captured once, as the primary screen at construction, and not updated when monitors
        /// change later.
        /// </summary>
        readonly System.Windows.Forms.Screen _currentMonitor;

        public MainWindow(IMainViewModel mainViewModel)
        {
            DataContext = mainViewModel;
            vm = (MainViewModel)mainViewModel;
            // The view model gets its reference to this window before any of the handlers below
            // can fire.
            vm.MainWindowRef = this;
            // HookManager.KeyDown is static, so this one subscription outlives every HookManager
            // instance that InstallHook creates and that EndKeyTracking deactivates.
            HookManager.KeyDown += HookManager_KeyDown;
            Loaded += MainWindow_Loaded;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;

            // Both events are manual-reset, and a thread-pool wait on a handle that is already
            // signaled fires at once, so a signal set before this app started is still acted on.
            RegisterGlobalShutdownEvent();
            RegisterKirosInstallUninstallEvent();

            // Must run before the lines below: ShowMainPopup, which the command-line handling can
            // call, touches MenuContainerGrid, and the state handlers touch LayoutRoot.
            InitializeComponent();
            // The view states of the pop-up menu come from the view model on any thread.
            vm.StateChanged += (sender, e) => Dispatcher.BeginInvoke(new Action(() =>
                VisualStateManager.GoToElementState(LayoutRoot, e.StateName, e.UseTransitions)));
            // The download dialog's cancel asks for a refresh, which returns to the main menu.
            FenleRix.Util.UIRefresh.Refresh += reason => BackToMainMenu(this, null);
            _currentMonitor = System.Windows.Forms.Screen.PrimaryScreen;
            // The hook is in place before the command-line switches are handled.
            InstallHook();
            var commandLineArguments = System.Environment.GetCommandLineArgs();
            HandleCommandLineArguments(commandLineArguments);
        }

        /// <summary>
        /// On both resume and suspend, the settings menu is closed, the menu grid is collapsed and
        /// the window is minimized. Resume also activates the window first. Other power modes are
        /// ignored.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    Activate();
                    ((MainViewModel)DataContext).IsSettingsMenuOpen = false;
                    MenuContainerGrid.Visibility = System.Windows.Visibility.Collapsed;
                    WindowState = WindowState.Minimized;
                    break;

                case PowerModes.Suspend:
                    ((MainViewModel)DataContext).IsSettingsMenuOpen = false; ;
                    MenuContainerGrid.Visibility = System.Windows.Visibility.Collapsed;
                    WindowState = WindowState.Minimized;
                    break;
            }
        }

        /// <summary>
        /// When HideUIOnLostFocus is set (its default is True), moving focus to another window
        /// hides the menu the same way as on suspend and sets ActiveUIHighlight to "none".
        /// </summary>
        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);

            if (Properties.Settings.Default.HideUIOnLostFocus)
            {
                ((MainViewModel)DataContext).IsSettingsMenuOpen = false;
                MenuContainerGrid.Visibility = System.Windows.Visibility.Collapsed;
                WindowState = WindowState.Minimized;
                if ((MainViewModel)DataContext != null)
                {
                    ((MainViewModel)DataContext).ActiveUIHighlight = "none";
                }
            }
        }

        /// <summary>
        /// Runs once the window has a native handle, which the style calls and the hook need. Any
        /// exception is logged and the remaining steps are skipped; for example, a failed
        /// SetWindowLong leaves WndProc unhooked and no pop-up shown.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {

            WindowInteropHelper wndHelper = new WindowInteropHelper(this);
            try
            {
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: Before GetWindowLong");
                // The extended style is read, OR-ed with WS_EX_TOOLWINDOW and written back, so the
                // other bits are kept. A tool window has no taskbar button and is left out of
                // Alt+Tab.
                int exStyle = HookManager.GetWindowLong(wndHelper.Handle, (int)HookManager.GetWindowLongFields.GWL_EXSTYLE);
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: After GetWindowLong");

                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: Before setting ExtendedWindowStyles.WS_EX_TOOLWINDOW to exStyle");
                exStyle |= (int)HookManager.ExtendedWindowStyles.WS_EX_TOOLWINDOW;
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: After setting ExtendedWindowStyles.WS_EX_TOOLWINDOW to exStyle");

                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: Before SetWindowLong for GWL_EXSTYLE");
                HookManager.SetWindowLong(wndHelper.Handle, (int)HookManager.GetWindowLongFields.GWL_EXSTYLE, (IntPtr)exStyle);
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: After SetWindowLong for GWL_EXSTYLE");

                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: Before analytics SendApp_Status");
                UIToAnalyticsMethods.SendApp_Status("open");
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: After analytics SendApp_Status");

                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: Before analytics SendApp_Status for GWL_USERDATA");
                FenleRix.Util.Logger.Instance.LogDebug($"MainWindow_Loaded: Before analytics SendApp_Status for GWL_USERDATA with wndHelper.Handle:{wndHelper.Handle}");
                FenleRix.Util.Logger.Instance.LogDebug($"MainWindow_Loaded: Before analytics SendApp_Status for GWL_USERDATA with HookManager.GetWindowLongFields.GWL_USERDATA:{((int)HookManager.GetWindowLongFields.GWL_USERDATA)}");
                FenleRix.Util.Logger.Instance.LogDebug($"MainWindow_Loaded: Before analytics SendApp_Status for GWL_USERDATA with (IntPtr)HookManager.UI_WINDOW_USERDATA:{((IntPtr)UI_WINDOW_USERDATA)}");
                // Stores UI_WINDOW_USERDATA in the window's GWL_USERDATA slot, a per-window value
                // that any code holding the handle can read.
                HookManager.SetWindowLong(wndHelper.Handle, (int)HookManager.GetWindowLongFields.GWL_USERDATA, (IntPtr)UI_WINDOW_USERDATA);
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: After analytics SendApp_Status for GWL_USERDATA");

                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: Before HwndSource.FromHwnd");
                HwndSource hw = HwndSource.FromHwnd(wndHelper.Handle);
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: After HwndSource.FromHwnd");

                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: Before AddHook");
                // From here on, every message to this window passes through WndProc before WPF
                // handles it.
                hw.AddHook(WndProc);
                FenleRix.Util.Logger.Instance.LogDebug("MainWindow_Loaded: After AddHook");

                // The menu opens at load only when the view model says the download dialog is due
                // and settings.json has no firstRun entry equal to "1". If the file is missing,
                // GetFirstRunValue throws, and the catch below turns that into a log line.
                if(vm.IsTimeToShowDownloadKirosDialog() && !GetFirstRunValue())
                {
                    ShowMainPopup();
                }
            }
            catch (Exception ex)
            {
                FenleRix.Util.Logger.Instance.LogDebug($"Issue happened while loading MainWindow with exception:{ex.Message}");
            }
        }

        /// <summary>
        /// Acts only on SelectDefaultDeviceType, whose wParam carries a DeviceTypeSelected value.
        /// handled is never set and zero is returned, so WPF still processes every message. For
        /// example, a wParam equal to (int)DeviceTypeSelected.Spotlight selects Spotlight and shows
        /// the empty-receiver window. The two Installed values go through
        /// ReevaluateDeviceSelected_OnInstall instead of being assigned directly. An unknown wParam
        /// changes nothing, but the exit line is still logged.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            IntPtr result = IntPtr.Zero;
            int wParamValue = (int)wParam;

            //Events for Onboarding dialog communication
            if (msg == (int)TaltaRel.ApplicationMessage.SelectDefaultDeviceType)
            {
                FenleRix.Util.Logger.Instance.LogInfo($"Inside WndProc setting the device type selected by Onboarding with wParam:{ wParamValue }");
                switch (wParamValue)
                {
                    case (int)DeviceTypeSelected.None:
                        ((MainViewModel)DataContext).DeviceTypeSelected = DeviceTypeSelected.None;
                        break;
                    case (int)DeviceTypeSelected.Baffin:
                        ((MainViewModel)DataContext).DeviceTypeSelected = DeviceTypeSelected.Baffin;
                        ((MainViewModel)DataContext).SetDeviceStatus();
                        break;
                    case (int)DeviceTypeSelected.Spotlight:
                        ((MainViewModel)DataContext).DeviceTypeSelected = DeviceTypeSelected.Spotlight;
                        ((MainViewModel)DataContext).EmptyReceiverView.ShowWindow();
                        break;
                    case (int)DeviceTypeSelected.BaffinInstalled:
                        ((MainViewModel)DataContext).ReevaluateDeviceSelected_OnInstall(DeviceTypeSelected.BaffinInstalled);
                        ((MainViewModel)DataContext).SetDeviceStatus();
                        break;
                    case (int)DeviceTypeSelected.SpotlightInstalled:
                        ((MainViewModel)DataContext).ReevaluateDeviceSelected_OnInstall(DeviceTypeSelected.SpotlightInstalled);
                        ((MainViewModel)DataContext).SetDeviceStatus();
                        break;
                }
                FenleRix.Util.Logger.Instance.LogInfo($"Exiting WndProc setting the device type selected :{((MainViewModel)DataContext).DeviceTypeSelected}");
            }
            return result;
        }

        /// <summary>
        /// Creates or opens a named manual-reset event in the Global namespace, so processes in
        /// every session see the same event, and waits on it once from the thread pool. When
        /// another process sets it, the callback relaunches the app.
        /// </summary>
        private void RegisterKirosInstallUninstallEvent()
        {
            FenleRix.Util.Logger.Instance.LogInfo("entered register global shutdown event");

            var eventKeyKirosInstallUninstall = "Global\\LDeviceManagerGlobal-{78DE2BD8-7691-4074-978A-C8833A1E668C}";

            FenleRix.Util.Logger.Instance.LogInfo($"RegisterKirosInstallUninstallEvent() - Global Shutdown event key: {eventKeyKirosInstallUninstall}");

            bool createdNew;
            EventWaitHandleSecurity handleSecurity = new EventWaitHandleSecurity();

            FenleRix.Util.Logger.Instance.LogInfo($"RegisterKirosInstallUninstallEvent() - Obtained EventWaitHandleSecurity: {handleSecurity.ToString()}");

            // Allow non-admins to use this event
            IdentityReference identityReference = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            handleSecurity.AddAccessRule(new EventWaitHandleAccessRule(identityReference, EventWaitHandleRights.FullControl, AccessControlType.Allow));

            FenleRix.Util.Logger.Instance.LogInfo("RegisterKirosInstallUninstallEvent() - Added EventWaitHandleAccessRule for Everyone");

            // createdNew is false when the event already exists. In that case the security
            // argument is not applied and the existing event keeps its own access rules.
            WaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, eventKeyKirosInstallUninstall, out createdNew, handleSecurity);

            FenleRix.Util.Logger.Instance.LogInfo($"RegisterKirosInstallUninstallEvent() - EventWaitHandle result (createdNew={createdNew}): {eventWaitHandle.ToString()}");

            // executeOnlyOnce is true, so the callback runs a single time. With Timeout.Infinite,
            // timedOut is never true.
            ThreadPool.RegisterWaitForSingleObject(eventWaitHandle, RegisterGlobalKirosInstallEvent_Callback, null, Timeout.Infinite, true);

            FenleRix.Util.Logger.Instance.LogInfo("RegisterKirosInstallUninstallEvent() - Registered threadpool wait handle callback (done)");

            FenleRix.Util.Logger.Instance.LogInfo("ended register global shutdown event" + Environment.NewLine);

        }

        /// <summary>
        /// Runs on a thread-pool thread. It starts a hidden cmd.exe that waits and then launches
        /// CalreTix.exe from the Progra special folder, and then shuts this app down on the UI
        /// thread.
        /// </summary>
        private void RegisterGlobalKirosInstallEvent_Callback(object state, bool timedOut)
        {
            string calreTixPath = System.IO.Path.Combine(Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.Progra), "CalreTix.exe");
            // For a path C:\P\CalreTix.exe this yields /C "timeout /t 5 /nobreak && start ""
            // "C:\P\CalreTix.exe"". The empty "" fills start's window-title argument so the quoted
            // path is not taken as the title. The 5-second wait gives this process time to shut
            // down before the new one starts.
            string arguments = $"/C \"timeout /t 5 /nobreak && start \"\" \"{calreTixPath}\"\"";

            // UseShellExecute with a Hidden window style keeps the console window from showing;
            // CreateNoWindow has an effect only when shell execute is off.
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = arguments,
                UseShellExecute = true,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            // Start the process
            try
            {
                // Shutdown is reached only if Process.Start succeeds. If starting cmd.exe throws,
                // the app keeps running, and the one-shot wait will not fire again.
                Process.Start(processStartInfo);

                // Shutdown the current application
                Application.Current.Dispatcher.Invoke(Application.Current.Shutdown);
            }
            catch
            {
                FenleRix.Util.Logger.Instance.LogInfo("failed to relaunch");
            }
        }

        /// <summary>
        /// Same pattern as the install/uninstall event, under its own name. Setting this event
        /// makes the app report the uninstall to analytics and exit.
        /// </summary>
        private void RegisterGlobalShutdownEvent()
        {
            FenleRix.Util.Logger.Instance.LogInfo("entered register global shutdown event");

            var eventKeyGlobal = "Global\\LPresenterManagerGlobal-{823931F7-452F-4644-8F71-5E1234403424}";

            FenleRix.Util.Logger.Instance.LogInfo($"RegisterGlobalShutdownEvent() - Global Shutdown event key: {eventKeyGlobal}");

            bool createdNew;
            EventWaitHandleSecurity handleSecurity = new EventWaitHandleSecurity();

            FenleRix.Util.Logger.Instance.LogInfo($"RegisterGlobalShutdownEvent() - Obtained EventWaitHandleSecurity: {handleSecurity.ToString()}");

            // Allow non-admins to use this event
            IdentityReference identityReference = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            handleSecurity.AddAccessRule(new EventWaitHandleAccessRule(identityReference, EventWaitHandleRights.FullControl, AccessControlType.Allow));

            FenleRix.Util.Logger.Instance.LogInfo("RegisterGlobalShutdownEvent() - Added EventWaitHandleAccessRule for Everyone");

            WaitHandle eventShutdown = new EventWaitHandle(false, EventResetMode.ManualReset, eventKeyGlobal, out createdNew, handleSecurity);

            FenleRix.Util.Logger.Instance.LogInfo($"RegisterGlobalShutdownEvent() - EventWaitHandle result (createdNew={createdNew}): {eventShutdown.ToString()}");

            ThreadPool.RegisterWaitForSingleObject(eventShutdown, RegisterGlobalShutdownEvent_Callback, null, Timeout.Infinite, true);

            FenleRix.Util.Logger.Instance.LogInfo("RegisterGlobalShutdownEvent() - Registered threadpool wait handle callback (done)");

            FenleRix.Util.Logger.Instance.LogInfo("ended register global shutdown event" + Environment.NewLine);

        }

        /// <summary>
        /// Dispatcher.Invoke blocks this pool thread until the analytics call finishes on the UI
        /// thread, so the report is made before Environment.Exit(0) ends the process. Exit happens
        /// even if the analytics call threw. Unlike Application.Shutdown, it skips WPF's normal
        /// shutdown sequence.
        /// </summary>
        private void RegisterGlobalShutdownEvent_Callback(object state, bool timedOut)
        {
            FenleRix.Util.Logger.Instance.LogInfo("entered global shutdown event");
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UIToAnalytics.Instance.UnInstall_Application();
                });
            }
            catch(Exception ex)
            {
                FenleRix.Util.Logger.Instance.LogDebug($"[Analytics] Error occured while the executing the UIToAnalytics.UnInstall_Application() in RegisterGlobalShutdownEvent_Callback with exception {ex.Message}");
            }
            
            FenleRix.Util.Logger.Instance.LogInfo("before exit to global shutdown event");
            Environment.Exit(0);
        }

        /// <summary>
        /// Each call constructs a new HookManager and overwrites _hookManager.
        /// </summary>
        private void InstallHook()
        {
            try
            {
                _hookManager = new HookManager();
            }
            catch (Exception exc)
            {
                FenleRix.Util.Logger.Instance.LogException(exc);
            }
        }

        /// <summary>
        /// The keyboard hook that EndKeyTracking removed is installed again, and the presenter's
        /// buttons are subscribed. Like the hook, each button handler acts only in presentation
        /// mode; it removes itself after its first call there, but the other one stays attached.
        /// Calling this again before they fire adds another subscription of each.
        /// </summary>
        public void BeginKeyTracking()
        {
            FenleRix.Util.Logger.Instance.LogDebug("BeginKeyTracking");
            InstallHook();
            // Set before the IPC handlers are attached, so the flag is already true when the first
            // of them can call KeyDownWhileStartTimerPending.
            vm.IsStartTimerPending = true;
            vm.IpcCommunicator.Feature += IpcCommunicator_Feature;
            vm.IpcCommunicator.AnalyticsFeature += IpcCommunicator_AnalyticsFeature;

        }

        /// <summary>
        /// The event args are ignored, and the same single space is passed as the key as in the
        /// other two handlers, so the view model cannot tell the input sources apart.
        /// </summary>
        void IpcCommunicator_AnalyticsFeature(object sender, TaltaRel.NotifyAnalyticEventArgs e)
        {
            if (!PresentationDetector.Instance.IsInPresentationMode)
                return;
            // Removed before the call, so later analytics events no longer reach this handler even
            // if the call throws.
            vm.IpcCommunicator.AnalyticsFeature -= IpcCommunicator_AnalyticsFeature;
            vm.KeyDownWhileStartTimerPending(sender, " ");
        }

        void IpcCommunicator_Feature(object sender, TaltaRel.NotifyFeatureEventArgs e)
        {
            if (!PresentationDetector.Instance.IsInPresentationMode)
                return;
            vm.IpcCommunicator.Feature -= IpcCommunicator_Feature;
            vm.KeyDownWhileStartTimerPending(sender, " ");

        }
        /// <summary>
        /// Unlike the IPC handlers, this one never unsubscribes, so every key press the hook
        /// reports during presentation mode reaches the view model.
        /// </summary>
        void HookManager_KeyDown(object sender, HookKeyArgs e)
        {
            if (!PresentationDetector.Instance.IsInPresentationMode)
                return;
            vm.KeyDownWhileStartTimerPending(sender, " ");

        }

        /// <summary>
        /// Only HookManager is deactivated, until BeginKeyTracking installs it again; the IPC
        /// subscriptions and the KeyDown handler stay attached.
        /// </summary>
        public void EndKeyTracking()
        {
            FenleRix.Util.Logger.Instance.LogDebug("HookManager Deactivate");
            // Called on the type rather than on _hookManager, which stays assigned.
            HookManager.Deactivate();
        }

        /// <summary>
        /// GetCommandLineArgs includes the program path as the first element. Matching is a
        /// case-insensitive prefix test, so "ShowMenuX" also matches, and each match calls
        /// ShowMainPopup again. The installer's "@/StartOnBoarding" starts the onboarding tour.
        /// </summary>
        private void HandleCommandLineArguments(string[] commandLineArguments)
        {
            foreach (string arg in commandLineArguments)
            {
                // TrimStart('/') strips any number of leading slashes, so "showmenu", "/ShowMenu"
                // and "//SHOWMENU" all match.
                if (arg.TrimStart('/').StartsWith("showmenu", StringComparison.InvariantCultureIgnoreCase))
                {
                    FenleRix.Util.Logger.Instance.LogInfo("Command-line Show UI parameter detected");
                    if (this.DataContext is MainViewModel)
                    {
                        FenleRix.Util.Logger.Instance.LogInfo("Inside this.DataContext is MainViewModel condition");
                        MainViewModel mvm = this.DataContext as MainViewModel;
                        FenleRix.Util.Logger.Instance.LogInfo("Setting mvm.TemporaryVisibleMode = true");
                        // Set before the menu is shown, and only when the DataContext really is a
                        // MainViewModel.
                        mvm.TemporaryVisibleMode = true;
                    }
                   
                    ShowMainPopup();
                }
                else if (arg.TrimStart('@', '/').StartsWith("StartOnBoarding", StringComparison.InvariantCultureIgnoreCase))
                {
                    FenleRix.Util.Logger.Instance.LogInfo("Command-line StartOnBoarding parameter detected");
                    try
                    {
                        // Resolved against the working directory, the install folder, as the tour finds CalreTix.exe.
                        Process.Start(System.IO.Path.Combine(Directory.GetCurrentDirectory(), "CalreTixOnboarding.exe"));
                    }
                    catch (Exception ex)
                    {
                        FenleRix.Util.Logger.Instance.LogException(ex);
                    }
                }

            }
        }

        /// <summary>
        /// The pop-up is shown by making the menu grid visible and maximizing the window. The power
        /// and focus handlers above undo both.
        /// </summary>
        public void ShowMainPopup()
        {
            // Dont let the pop-opened happen untill the firmware update is completed on the device
            if (!vm.IsDeviceInDFUMode)
            {
                MainViewModel mvm = this.DataContext as MainViewModel;
                // DeviceList only has to be non-null, but each of the other two lists needs at
                // least one device. Example: one Spotlight and two Baffin devices reset the choice
                // to None, while zero Baffin devices keep the current choice.
                if(mvm.DeviceList != null && mvm.SpotlightDevices != null && mvm.SpotlightDevices.Count() > 0 && mvm.BaffinDevices != null && mvm.BaffinDevices.Count() > 0)
                {
                    mvm.DeviceTypeSelected = DeviceTypeSelected.None;
                }
                MenuContainerGrid.Visibility = System.Windows.Visibility.Visible;
                WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// A left click on the tray icon opens the menu by the same path as the showmenu switch.
        /// </summary>
        private void TaskbarIcon_TrayLeftMouseUp(object sender, RoutedEventArgs e)
        {
            ShowMainPopup();
        }

        /// <summary>
        /// A menu item's Tag names the view state of the pane it opens.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Tag must hold a string; any other type makes this cast throw InvalidCastException.
            string state = (string)((FrameworkElement)sender).Tag;
            // The back button is made visible for every pane, including those that send no
            // analytics below.
            vm.IsBackButtonVisible = true;
            VisualStateManager.GoToElementState(LayoutRoot, state, true);
            // Each pane reports its opening to analytics under its own name.
            switch (state)
            {
                case "TimerSetupViewState":
                    UIToAnalyticsMethods.SendActiveSettings_Timer_PaneStatus("open");
                    break;
                case "HighlightViewState":
                    UIToAnalyticsMethods.SendActiveSettings_Pointer_PaneStatus("open");
                    break;
                case "NextButtonViewState":
                    UIToAnalyticsMethods.SendActiveSettings_HoldNext_PaneStatus("open");
                    break;
            }
        }

        /// <summary>
        /// Used as the Back handler and, through UIRefresh.Refresh, for every refresh reason. e is
        /// never read, so callers pass null.
        /// </summary>
        private void BackToMainMenu(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToElementState(LayoutRoot, "MainMenuViewState", true);
        }

        /// <summary>
        /// The sleeping views raise a plain EventHandler, and XAML joins such handlers by exact
        /// signature.
        /// </summary>
        private void SleepingView_BackClicked(object sender, EventArgs e)
        {
            BackToMainMenu(sender, null);
        }

        /// <summary>
        /// The alert panes change one alert in place; its element's DataContext is that alert.
        /// </summary>
        private void ClockAlert_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // e.TargetObject is the bound element whose source changed. The cast throws if its
            // DataContext is not a ClockAlert.
            vm.ClockAlertChanged((Models.ClockAlert)((FrameworkElement)e.TargetObject).DataContext);
        }

        private void CountdownAlert_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Works like the clock alert handler, for countdown alerts.
            vm.CountdownAlertChanged((Models.CountdownAlert)((FrameworkElement)e.TargetObject).DataContext);
        }

        /// <summary>
        /// defaultOption is returned for empty content or a missing key. The first matching
        /// name wins, and only an exact "1" counts as true. Malformed XML throws, and a useroption
        /// without name or value throws NullReferenceException.
        /// </summary>
        private bool GetUserSettings(string softwareSettingsContent, bool defaultOption, string key)
        {
            bool userSettingOption = defaultOption;

            if (!string.IsNullOrEmpty(softwareSettingsContent))
            {
                // Every useroption element at any depth counts, not only the direct children of
                // the root.
                var softwareSettings = XDocument.Parse(softwareSettingsContent);
                var userOptions = from x in softwareSettings.Descendants("useroption")
                                    select new
                                    {
                                        Name = x.Attribute("name").Value,
                                        Value = x.Attribute("value").Value
                                    };

                // The query is lazy, so Count() and the foreach each read the attributes again. An
                // element that is missing an attribute makes the code throw already at Count().
                if (userOptions.Count() > 0)
                {
                    foreach (var userOption in userOptions)
                    {
                        if (userOption.Name.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Example: "1" gives true, while "true", " 1" or "01" give false;
                            // either result replaces defaultOption.
                            userSettingOption = userOption.Value.Equals("1") == true ? true : false;
                            break;
                        }
                    }
                }
            }
            FenleRix.Util.Logger.Instance.LogDebug($"Exit GetUserSettings key {key}:{userSettingOption}");
            return userSettingOption;
        }

        /// <summary>
        /// settings.json is resolved against the app's own folder, as MainViewModel writes it. A
        /// missing file or missing Useroptions throws. This returns true if any "firstRun" entry's
        /// value prints as "1", whether stored as a number or a string.
        /// </summary>
        private bool GetFirstRunValue()
        {
            string jsonContent = System.IO.File.ReadAllText(MainViewModel.kSettingsFileName);
            var jsonConfigData = JsonConvert.DeserializeObject<ConfigMain>(jsonContent);
            // Names are compared case-sensitively here, unlike in GetUserSettings.
            return jsonConfigData.Useroptions.Useroption.Any(x => { return x.Name == "firstRun" && x.Value.ToString() == "1"; });
        }
    }
}
