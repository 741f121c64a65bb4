using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using GalaSoft.MvvmLight;
using FenleRix;
using FenleRix.IPC.Types;
using FenleRix.Util;
using TaltaRel;
using JalriLix.Configuration;
using JalriLix.Controls;
using JalriLix.Models;
using JalriLix.Views;
using Newtonsoft.Json;
using Utils;
using static TaltaRel.Interop;

namespace JalriLix.ViewModel
{
    /// <summary>
    /// The view model of the main window, the tray icon and the menu. It keeps the devices the
    /// manager reports, the selections that settings.json holds, and the timer.
    /// </summary>
    public class MainViewModel : ViewModelBase, IMainViewModel, ITimerViewModel
    {
        /// <summary>
        /// settings.json is resolved against the app's own folder, whatever the working directory;
        /// MainWindow reads the same path.
        /// </summary>
        internal static readonly string kSettingsFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json");
        private const string kHiddenModeKey = "hiddenMode";
        /// <summary>
        /// Custom actions and the highlight are kept per device in settings.json, as the control
        /// ids of this feature.
        /// </summary>
        private const string kControlsFeatureId = "controls";
        private const string kKeystrokeParam = "keystroke";
        private const string kActiveParam = "active";
        /// <summary>
        /// The dialog that points to the companion app comes back after this many launches.
        /// </summary>
        private const int kLaunchesBeforeDownloadKirosDialog = 5;
        private const uint kHapticFeedbackIntensity = 128;
        /// <summary>
        /// The first request for the devices is sent at most this many times, a second apart.
        /// </summary>
        private const int kEnumerationRequests = 30;

        /// <summary>
        /// Class variables
        /// </summary>
        IpcCommunicator _ipcCommunicator;
        FirmwareUpdateViewModel _firmwareVm;
        AdvancedSettingsViewModel _advancedVm;
        ConfigMain _config;
        MainWindow _mainWindowRef;
        AdvancedSettings _advancedSettingsWindow;
        EmptyReceiver _emptyReceiverView;
        SoftwareUpdateView _softwareUpdateView;
        TimerDisplayControl _timerWindow;
        DispatcherTimer _timer;
        DateTime _timerStarted;
        TimeSpan _lastTimeLeft;
        int _lastClockAlertMinute = -1;
        bool? _isPm;

        Dictionary<string, DeviceArrivedEventArgs> _deviceList = new Dictionary<string, DeviceArrivedEventArgs>();
        Dictionary<string, string> _firmwareVersions = new Dictionary<string, string>();
        /// <summary>
        /// Connectivity per slot: the arrival reports it, and later changes come without a new
        /// arrival.
        /// </summary>
        Dictionary<string, bool> _connectivityStatus = new Dictionary<string, bool>();
        DeviceArrivedEventArgs _emptyReceiver;
        DeviceArrivedEventArgs _activeDevice;
        DeviceTypeSelected _deviceTypeSelected = DeviceTypeSelected.None;
        DeviceStatus _deviceStatus = DeviceStatus.Inactive;
        BatteryStatus _ipcBatteryStatus;
        int _baffinExtendedModelId;
        int _launchCount;

        bool _isHiddenMode;
        bool _temporaryVisibleMode;
        bool _isSettingsMenuOpen;
        bool _isBackButtonVisible;
        bool _isStartTimerPending;
        bool _isEnumerationStarted;
        bool _isDeviceInDFUMode;
        bool _softwareUpToDate;
        string _activeUIHighlight = "none";
        string _customActionHeader;
        string _timerWindowTitle;

        TimerEnum _currentTimerSelection = TimerEnum.None;
        bool _isTimerEnabled;
        Dictionary<TimerEnum, CountdownAlert[]> _countdownAlerts;
        ClockAlert[] _clockAlerts;
        CustomActionEnum _currentCustomActionSelection = CustomActionEnum.FastForward;
        CustomActionEnum _currentBackButtonActionSelection = CustomActionEnum.FastBackward;
        string _nextButtonCustomKeystroke;
        HighlightOption _selectedHighlight;

        public event EventHandler<DeviceArrivedEventArgs> EmptyReceiverArrived;
        public event EventHandler<DeviceArrivedEventArgs> ReceiverArrived;
        public event EventHandler<DeviceDepartedEventArgs> ReceiverDeparted;
        public event EventHandler<DeviceArrivedEventArgs> PresenterArrived;
        public event EventHandler<DeviceDepartedEventArgs> PresenterDeparted;
        public event EventHandler EnumerationStarted;
        public event EventHandler SelectedDeviceChanged;
        public event EventHandler ClosedSoftwareUpdate;

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler ShowAM;
        public event EventHandler HideAM;
        public event EventHandler AM;
        public event EventHandler PM;

        /// <summary>
        /// Constructor. Ninject hands in the singletons that App.xaml.cs binds.
        /// </summary>
        public MainViewModel(IpcCommunicator ipcCommunicator, AdvancedSettingsViewModel advancedVm, FirmwareUpdateViewModel firmwareVm)
        {
            // Nothing is saved and no analytics are sent while the stored selections are applied.
            IsMainVmInitializing = true;
            SuppressAnalytics = true;

            _ipcCommunicator = ipcCommunicator;
            AdvancedVm = advancedVm;
            AdvancedVm.MainVm = this;
            _firmwareVm = firmwareVm;
            _firmwareVm.IpcCommunicator = ipcCommunicator;
            _firmwareVm.MainVm = this;

            _selectedHighlight = new HighlightOption(HighlightEnum.Spotlight, "spotlight")
            {
                HighlightName = Properties.Resources.Highlight_HighlightOption_Spotlight,
                IsActive = true
            };

            LoadSettings();
            _launchCount++;

            IsMainVmInitializing = false;
            SuppressAnalytics = false;
            SaveSettings();

            _selectedHighlight.PropertyChanged += SelectedHighlight_PropertyChanged;
            AdvancedVm.PropertyChanged += AdvancedVm_PropertyChanged;
            SubscribeIpc();
            Application.Current.Exit += Application_Exit;

            // The device list is filled from the manager's answers.
            EnumerateDevicesUntilAnswered();
        }

        #region Properties

        /// <summary>
        /// The installed app runs from Program Files or ProgramData; any other place is portable.
        /// </summary>
        public bool PORTABLE
        {
            get
            {
                string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                return !(location.Contains("Program Files") || location.Contains("ProgramData"));
            }
        }

        /// <summary>
        /// The main window tracks the keys, so a timer kept from the last run starts waiting for
        /// the first key press once the window is known.
        /// </summary>
        public MainWindow MainWindowRef
        {
            get { return _mainWindowRef; }
            set
            {
                _mainWindowRef = value;
                BeginWaitingForTimerStart();
            }
        }

        public AdvancedSettingsViewModel AdvancedVm
        {
            get { return _advancedVm; }
            set { _advancedVm = value; }
        }

        public AdvancedSettings AdvancedSettingsWindow
        {
            get { return _advancedSettingsWindow; }
            set { _advancedSettingsWindow = value; }
        }

        public EmptyReceiver EmptyReceiverView
        {
            get
            {
                if (null == _emptyReceiverView)
                {
                    _emptyReceiverView = new EmptyReceiver();
                    _emptyReceiverView.DataContext = this;
                }
                return _emptyReceiverView;
            }
        }

        public IpcCommunicator IpcCommunicator
        {
            get { return _ipcCommunicator; }
        }

        /// <summary>
        /// In hidden mode the tray icon shows only while the app was asked to show its menu.
        /// </summary>
        public bool IsTrayIconVisible
        {
            get { return !IsHiddenMode || TemporaryVisibleMode; }
        }

        public bool IsHiddenMode
        {
            get { return _isHiddenMode; }
            set
            {
                _isHiddenMode = value;
                RaisePropertyChanged(() => IsHiddenMode);
                RaisePropertyChanged(() => IsTrayIconVisible);
            }
        }

        public bool TemporaryVisibleMode
        {
            get { return _temporaryVisibleMode; }
            set
            {
                _temporaryVisibleMode = value;
                RaisePropertyChanged(() => IsTrayIconVisible);
            }
        }

        public bool IsSettingsMenuOpen
        {
            get { return _isSettingsMenuOpen; }
            set
            {
                _isSettingsMenuOpen = value;
                RaisePropertyChanged(() => IsSettingsMenuOpen);
            }
        }

        public bool IsBackButtonVisible
        {
            get { return _isBackButtonVisible; }
            set
            {
                _isBackButtonVisible = value;
                RaisePropertyChanged(() => IsBackButtonVisible);
            }
        }

        public Dictionary<string, DeviceArrivedEventArgs> DeviceList
        {
            get { return _deviceList; }
        }

        public Dictionary<string, DeviceArrivedEventArgs> DeviceListReader
        {
            get { return _deviceList; }
        }

        private IEnumerable<DeviceArrivedEventArgs> Presenters
        {
            get { return _deviceList.Values.Where(d => d.DeviceType == DeviceType.Presenter); }
        }

        private IEnumerable<DeviceArrivedEventArgs> Receivers
        {
            get { return _deviceList.Values.Where(d => d.DeviceType == DeviceType.Receiver); }
        }

        public IEnumerable<DeviceArrivedEventArgs> SpotlightDevices
        {
            get { return Presenters.Where(d => DeviceHelpers.IsSpotlight(d.DeviceId)); }
        }

        public IEnumerable<DeviceArrivedEventArgs> BaffinDevices
        {
            get { return Presenters.Where(d => DeviceHelpers.IsBaffin(d.DeviceId)); }
        }

        public uint CountReceivers
        {
            get { return (uint)Receivers.Count(); }
        }

        public int SpotlightReceiverCount
        {
            get { return Receivers.Count(d => DeviceHelpers.IsSpotlightReceiver(d.DeviceId)); }
        }

        /// <summary>
        /// How many kinds of presenter are present: 0, 1, or 2 when both are.
        /// </summary>
        public int DeviceTypeCount
        {
            get { return (SpotlightDevices.Any() ? 1 : 0) + (BaffinDevices.Any() ? 1 : 0); }
        }

        public DeviceArrivedEventArgs FirstReceiver
        {
            get { return Receivers.FirstOrDefault(); }
        }

        public DeviceArrivedEventArgs EmptyReceiver
        {
            get { return _emptyReceiver; }
        }

        public DeviceArrivedEventArgs ActiveDevice
        {
            get { return _activeDevice; }
            set
            {
                _activeDevice = value;
                if (_activeDevice != null)
                {
                    IpcBatteryStatus = _activeDevice.BatteryStatus;
                    if (DeviceHelpers.IsBaffin(_activeDevice.DeviceId))
                    {
                        BaffinExtendedModelId = _activeDevice.ExtendedModelId;
                    }
                }
                RaisePropertyChanged(() => ActiveDevice);
                RaisePropertyChanged(() => BatteryStatusUi);
            }
        }

        /// <summary>
        /// The battery level of the active device as the menu header shows it. A charge level of 0
        /// is unknown; a Baffin has its own, shorter scale.
        /// </summary>
        public BatteryStatusUi BatteryStatusUi
        {
            get
            {
                if (ActiveDevice == null || (ActiveDevice.ChargeLevel == 0 && ActiveDevice.BatteryStatus != BatteryStatus.Charging))
                {
                    return BatteryStatusUi.Unknown;
                }
                if (ActiveDevice.BatteryStatus == BatteryStatus.Charging)
                {
                    return BatteryStatusUi.Charging;
                }
                uint level = ActiveDevice.ChargeLevel;
                if (DeviceHelpers.IsBaffin(ActiveDevice.DeviceId))
                {
                    return (level > 66) ? BatteryStatusUi.BaffinFull : (level > 33) ? BatteryStatusUi.BaffinHalf : (level > 5) ? BatteryStatusUi.BaffinLow : BatteryStatusUi.BaffinEmpty;
                }
                return (level > 80) ? BatteryStatusUi.Full : (level > 60) ? BatteryStatusUi.HalfFull : (level > 40) ? BatteryStatusUi.Half : (level > 20) ? BatteryStatusUi.HalfEmpty : BatteryStatusUi.Empty;
            }
        }

        public uint ActiveDeviceUnitId
        {
            get { return (ActiveDevice != null) ? ActiveDevice.UnitId : 0; }
        }

        public uint ActiveDeviceId
        {
            get { return (ActiveDevice != null) ? ActiveDevice.DeviceId : 0; }
        }

        public DeviceTypeSelected DeviceTypeSelected
        {
            get { return _deviceTypeSelected; }
            set
            {
                if (_deviceTypeSelected == value)
                {
                    return;
                }
                _deviceTypeSelected = value;
                RaisePropertyChanged(() => DeviceTypeSelected);
                // Each device keeps its own custom actions and highlight.
                LoadDeviceSelections();
                UpdateActiveDevice();
                SelectedDeviceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public DeviceTypeSelected ActiveDeviceOrReceiver
        {
            get
            {
                DeviceArrivedEventArgs device = ActiveDevice ?? FirstReceiver;
                if (device == null)
                {
                    return DeviceTypeSelected.DeviceNone;
                }
                if (DeviceHelpers.IsBaffin(device.DeviceId))
                {
                    return DeviceTypeSelected.Baffin;
                }
                return DeviceTypeSelected.Spotlight;
            }
        }

        public int BaffinExtendedModelId
        {
            get { return _baffinExtendedModelId; }
            set
            {
                _baffinExtendedModelId = value;
                RaisePropertyChanged(() => BaffinExtendedModelId);
            }
        }

        public DeviceStatus DeviceStatus
        {
            get { return _deviceStatus; }
            set
            {
                _deviceStatus = value;
                RaisePropertyChanged(() => DeviceStatus);
            }
        }

        public FenleRix.IPC.Types.BatteryStatus IpcBatteryStatus
        {
            get { return _ipcBatteryStatus; }
            set
            {
                _ipcBatteryStatus = value;
                RaisePropertyChanged(() => IpcBatteryStatus);
            }
        }

        public string CustomActionHeader
        {
            get { return _customActionHeader; }
            set
            {
                _customActionHeader = value;
                RaisePropertyChanged(() => CustomActionHeader);
            }
        }

        public HighlightOption SelectedHighlight
        {
            get { return _selectedHighlight; }
        }

        public string ActiveUIHighlight
        {
            get { return _activeUIHighlight; }
            set
            {
                _activeUIHighlight = value;
                RaisePropertyChanged(() => ActiveUIHighlight);
            }
        }

        public TimerEnum CurrentTimerSelection
        {
            get { return _currentTimerSelection; }
            set
            {
                _currentTimerSelection = value;
                RaisePropertyChanged(() => CurrentTimerSelection);
                RaisePropertyChanged(() => CurrentCountdownAlerts);
                OnTimerSettingChanged();
            }
        }

        public bool IsTimerEnabled
        {
            get { return _isTimerEnabled; }
            set
            {
                _isTimerEnabled = value;
                RaisePropertyChanged(() => IsTimerEnabled);
                OnTimerSettingChanged();
            }
        }

        public Dictionary<TimerEnum, CountdownAlert[]> CountdownAlerts
        {
            get { return _countdownAlerts; }
            set
            {
                _countdownAlerts = value;
                RaisePropertyChanged(() => CountdownAlerts);
                SaveSettings();
            }
        }

        /// <summary>
        /// The countdown alerts of the selected timer, as its alert pane shows them; none for
        /// the clock.
        /// </summary>
        public CountdownAlert[] CurrentCountdownAlerts
        {
            get
            {
                CountdownAlert[] alerts;
                return (CountdownAlerts != null && CountdownAlerts.TryGetValue(CurrentTimerSelection, out alerts)) ? alerts : null;
            }
        }

        public ClockAlert[] ClockAlerts
        {
            get { return _clockAlerts; }
            set
            {
                _clockAlerts = value;
                RaisePropertyChanged(() => ClockAlerts);
                SaveSettings();
            }
        }

        public CustomActionEnum CurrentCustomActionSelection
        {
            get { return _currentCustomActionSelection; }
            set
            {
                _currentCustomActionSelection = value;
                RaisePropertyChanged(() => CurrentCustomActionSelection);
                SaveNextButtonAction();
                if (!SuppressAnalytics)
                {
                    UIToAnalyticsMethods.SendActiveSettings_HoldNext_Modified(value.ToString(), ActiveDeviceId, ActiveDeviceUnitId);
                }
            }
        }

        public CustomActionEnum CurrentBackButtonActionSelection
        {
            get { return _currentBackButtonActionSelection; }
            set
            {
                _currentBackButtonActionSelection = value;
                RaisePropertyChanged(() => CurrentBackButtonActionSelection);
                SetControlTask(FeatureControlId.HoldBack, new ControlidTask { Class = value.ToString() });
                if (!SuppressAnalytics)
                {
                    UIToAnalyticsMethods.SendActiveSettings_HoldBack_Modified(value.ToString(), ActiveDeviceId, ActiveDeviceUnitId);
                }
            }
        }

        /// <summary>
        /// The keystroke of the next button's custom action, as virtual-key codes such as "17,65".
        /// </summary>
        public string NextButtonCustomKeystroke
        {
            get { return _nextButtonCustomKeystroke; }
        }

        public bool IsDeviceInDFUMode
        {
            get { return _isDeviceInDFUMode; }
            set
            {
                _isDeviceInDFUMode = value;
                RaisePropertyChanged(() => IsDeviceInDFUMode);
            }
        }

        public bool Software_UpToDate
        {
            get { return _softwareUpToDate; }
            set
            {
                _softwareUpToDate = value;
                RaisePropertyChanged(() => Software_UpToDate);
            }
        }

        public bool UserRequestedCheckNow { get; set; }

        public bool FirmwareUpdateClose { get; set; }

        public bool IsUpdateReportExpected { get; private set; }

        public bool SuppressAnalytics { get; set; }

        public bool IsMainVmInitializing { get; set; }

        public bool IsStartTimerPending
        {
            get { return _isStartTimerPending; }
            set { _isStartTimerPending = value; }
        }

        public string TimerWindowTitle
        {
            get { return _timerWindowTitle; }
            set { _timerWindowTitle = value; }
        }

        /// <summary>
        /// The timer window sets itself here once it is loaded, and then learns whether the clock
        /// shows AM and PM.
        /// </summary>
        public TimerDisplayControl TimerWindow
        {
            get { return _timerWindow; }
            set
            {
                _timerWindow = value;
                if (_timerWindow != null)
                {
                    if (CurrentTimerSelection == TimerEnum.Clock)
                    {
                        ShowAM?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        HideAM?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The time of day the timer window's clock shows.
        /// </summary>
        public DateTime ClockTime
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// The whole minutes and the seconds left of the countdown, as the timer window shows
        /// them; both stay at zero once it has run out.
        /// </summary>
        public int MinutesLeft
        {
            get { return (_lastTimeLeft > TimeSpan.Zero) ? (int)_lastTimeLeft.TotalMinutes : 0; }
        }

        public int SecondsLeft
        {
            get { return (_lastTimeLeft > TimeSpan.Zero) ? _lastTimeLeft.Seconds : 0; }
        }

        /// <summary>
        /// The minutes left as the timer alert names them, rounded up: 4:59 left is 5 minutes.
        /// </summary>
        public int AlertMinutesLeft
        {
            get { return (_lastTimeLeft > TimeSpan.Zero) ? (int)Math.Ceiling(_lastTimeLeft.TotalMinutes) : 0; }
        }

        /// <summary>
        /// The length of the Custom timer in minutes, kept in settings.json.
        /// </summary>
        public int CustomTimerValue
        {
            get { return _config.CustomTimerValue; }
            set
            {
                _config.CustomTimerValue = value;
                RaisePropertyChanged(() => CustomTimerValue);
                SaveSettings();
                if (!SuppressAnalytics)
                {
                    UIToAnalyticsMethods.SendActiveSettings_CustomTimer_Value(value.ToString());
                }
            }
        }

        #endregion

        #region Devices

        private void SubscribeIpc()
        {
            _ipcCommunicator.EnumerationStarted += IpcCommunicator_EnumerationStarted;
            _ipcCommunicator.ReceiverArrived += IpcCommunicator_ReceiverArrived;
            _ipcCommunicator.EmptyReceiverArrived += IpcCommunicator_EmptyReceiverArrived;
            _ipcCommunicator.ReceiverDeparted += IpcCommunicator_ReceiverDeparted;
            _ipcCommunicator.PresenterArrived += IpcCommunicator_PresenterArrived;
            _ipcCommunicator.PresenterDeparted += IpcCommunicator_PresenterDeparted;
            _ipcCommunicator.ConnectivityStatusChanged += IpcCommunicator_ConnectivityStatusChanged;
            _ipcCommunicator.BatteryStatusStatusChanged += IpcCommunicator_BatteryStatusStatusChanged;
            _ipcCommunicator.BatteryStatusStatusCriticalChanged += IpcCommunicator_BatteryStatusStatusCriticalChanged;
            _ipcCommunicator.FirmwareInfoReceived += IpcCommunicator_FirmwareInfoReceived;
            _ipcCommunicator.SoftwareUpdateReceived += IpcCommunicator_SoftwareUpdateReceived;
            _ipcCommunicator.SoftwareUpToDate += IpcCommunicator_SoftwareUpToDate;
            _ipcCommunicator.FWUpdateCheckIsDone += IpcCommunicator_FWUpdateCheckIsDone;
            _ipcCommunicator.ShowUI += IpcCommunicator_ShowUI;
            _ipcCommunicator.StartPresentationInvoked += IpcCommunicator_PresentationInvoked;
            _ipcCommunicator.BackToPresentationInvoked += IpcCommunicator_PresentationInvoked;
        }

        private void UnsubscribeIpc()
        {
            _ipcCommunicator.EnumerationStarted -= IpcCommunicator_EnumerationStarted;
            _ipcCommunicator.ReceiverArrived -= IpcCommunicator_ReceiverArrived;
            _ipcCommunicator.EmptyReceiverArrived -= IpcCommunicator_EmptyReceiverArrived;
            _ipcCommunicator.ReceiverDeparted -= IpcCommunicator_ReceiverDeparted;
            _ipcCommunicator.PresenterArrived -= IpcCommunicator_PresenterArrived;
            _ipcCommunicator.PresenterDeparted -= IpcCommunicator_PresenterDeparted;
            _ipcCommunicator.ConnectivityStatusChanged -= IpcCommunicator_ConnectivityStatusChanged;
            _ipcCommunicator.BatteryStatusStatusChanged -= IpcCommunicator_BatteryStatusStatusChanged;
            _ipcCommunicator.BatteryStatusStatusCriticalChanged -= IpcCommunicator_BatteryStatusStatusCriticalChanged;
            _ipcCommunicator.FirmwareInfoReceived -= IpcCommunicator_FirmwareInfoReceived;
            _ipcCommunicator.SoftwareUpdateReceived -= IpcCommunicator_SoftwareUpdateReceived;
            _ipcCommunicator.SoftwareUpToDate -= IpcCommunicator_SoftwareUpToDate;
            _ipcCommunicator.FWUpdateCheckIsDone -= IpcCommunicator_FWUpdateCheckIsDone;
            _ipcCommunicator.ShowUI -= IpcCommunicator_ShowUI;
            _ipcCommunicator.StartPresentationInvoked -= IpcCommunicator_PresentationInvoked;
            _ipcCommunicator.BackToPresentationInvoked -= IpcCommunicator_PresentationInvoked;
        }

        /// <summary>
        /// A manager that TaihoCore has just started may not serve its pipe yet, and a request it
        /// misses is dropped; so the request is sent again until the manager starts enumerating.
        /// Each send waits for the pipe off the UI thread, which handles the manager's answers.
        /// </summary>
        private async void EnumerateDevicesUntilAnswered()
        {
            for (int i = 0; i < kEnumerationRequests && !_isEnumerationStarted; i++)
            {
                await System.Threading.Tasks.Task.Run(() => _ipcCommunicator.EnumerateDevices());
                await System.Threading.Tasks.Task.Delay(1000);
            }
        }

        void IpcCommunicator_EnumerationStarted(object sender, EventArgs e)
        {
            _isEnumerationStarted = true;
            EnumerationStarted?.Invoke(this, e);
        }

        /// <summary>
        /// Devices are keyed by slot, so a device that arrives again in the same slot replaces its
        /// earlier entry.
        /// </summary>
        private void AddDevice(DeviceArrivedEventArgs device)
        {
            Logger.Instance.LogDebug(String.Format("MainViewModel: device {0} ({1}) in slot {2}", device.DeviceId, device.DeviceType, device.SlotNumber));
            _deviceList[device.SlotNumber] = device;
            _connectivityStatus[device.SlotNumber] = device.ConnectivityStatus;
            UpdateActiveDevice();
        }

        private void RemoveDevice(string slotNumber)
        {
            _deviceList.Remove(slotNumber);
            _connectivityStatus.Remove(slotNumber);
            _firmwareVersions.Remove(slotNumber);
            if (_emptyReceiver != null && _emptyReceiver.SlotNumber == slotNumber)
            {
                _emptyReceiver = null;
            }
            UpdateActiveDevice();
        }

        void IpcCommunicator_ReceiverArrived(object sender, DeviceArrivedEventArgs e)
        {
            // A receiver that reports a paired presenter is no longer the empty one.
            if (_emptyReceiver != null && _emptyReceiver.SlotNumber == e.SlotNumber)
            {
                _emptyReceiver = null;
            }
            AddDevice(e);
            ReceiverArrived?.Invoke(this, e);
        }

        /// <summary>
        /// An empty receiver counts among the receivers, so pairing can start on it. Without the
        /// advanced settings window, whose connectivity view handles it, the prompt to pair opens.
        /// </summary>
        void IpcCommunicator_EmptyReceiverArrived(object sender, DeviceArrivedEventArgs e)
        {
            _emptyReceiver = e;
            AddDevice(e);
            EmptyReceiverArrived?.Invoke(this, e);
            if (AdvancedSettingsWindow == null)
            {
                EmptyReceiverView.ShowWindow();
            }
        }

        void IpcCommunicator_ReceiverDeparted(object sender, DeviceDepartedEventArgs e)
        {
            RemoveDevice(e.SlotNumber);
            ReceiverDeparted?.Invoke(this, e);
        }

        void IpcCommunicator_PresenterArrived(object sender, DeviceArrivedEventArgs e)
        {
            AddDevice(e);
            if (!SuppressAnalytics && e.ConnectivityStatus)
            {
                UIToAnalyticsMethods.SendDevice_ConnectionEvent(e.ConnectivityType.ToString(), e.DeviceId, e.UnitId);
            }
            PresenterArrived?.Invoke(this, e);
        }

        void IpcCommunicator_PresenterDeparted(object sender, DeviceDepartedEventArgs e)
        {
            RemoveDevice(e.SlotNumber);
            PresenterDeparted?.Invoke(this, e);
        }

        /// <summary>
        /// The selected kind of presenter, or any presenter while none is selected, becomes the
        /// active device. A single kind present is selected by itself.
        /// </summary>
        private void UpdateActiveDevice()
        {
            if (DeviceTypeCount == 1 && DeviceTypeSelected == DeviceTypeSelected.None)
            {
                // The setter comes back here with the new selection.
                DeviceTypeSelected = SpotlightDevices.Any() ? DeviceTypeSelected.Spotlight : DeviceTypeSelected.Baffin;
                return;
            }
            if (DeviceTypeSelected == DeviceTypeSelected.Baffin)
            {
                ActiveDevice = BaffinDevices.FirstOrDefault();
            }
            else if (DeviceTypeSelected == DeviceTypeSelected.Spotlight)
            {
                ActiveDevice = SpotlightDevices.FirstOrDefault();
            }
            else
            {
                ActiveDevice = Presenters.FirstOrDefault();
            }
            SetDeviceStatus();
        }

        public void SetDeviceStatus()
        {
            if (ActiveDevice == null)
            {
                ApplyDeviceStatus(DeviceStatus.Inactive);
            }
            else
            {
                ApplyDeviceStatus(_connectivityStatus[ActiveDevice.SlotNumber] ? DeviceStatus.Active : DeviceStatus.Sleeping);
            }
        }

        /// <summary>
        /// A sleeping presenter turns the menu to its sleeping view, and waking returns it to the
        /// main menu.
        /// </summary>
        private void ApplyDeviceStatus(DeviceStatus status)
        {
            DeviceStatus previous = DeviceStatus;
            DeviceStatus = status;
            if (status == DeviceStatus.Sleeping && previous != DeviceStatus.Sleeping)
            {
                RaiseStateChanged(DeviceHelpers.IsBaffin(ActiveDeviceId) ? PresenterUiStates.BaffinSleepingViewState : PresenterUiStates.SpotlightSleepingViewState);
            }
            else if (status == DeviceStatus.Active && previous == DeviceStatus.Sleeping)
            {
                RaiseStateChanged(PresenterUiStates.MainMenuViewState);
            }
        }

        /// <summary>
        /// Onboarding reports the kind of presenter the user installed, which becomes the
        /// selection.
        /// </summary>
        public void ReevaluateDeviceSelected_OnInstall(DeviceTypeSelected installed)
        {
            DeviceTypeSelected = (installed == DeviceTypeSelected.BaffinInstalled) ? DeviceTypeSelected.Baffin : DeviceTypeSelected.Spotlight;
        }

        void IpcCommunicator_ConnectivityStatusChanged(object sender, ConnectivityStatusChangedEventArgs e)
        {
            if (e.SlotNumber != null && _connectivityStatus.ContainsKey(e.SlotNumber))
            {
                _connectivityStatus[e.SlotNumber] = e.Status;
                SetDeviceStatus();
            }
        }

        void IpcCommunicator_BatteryStatusStatusChanged(object sender, BatteryStatusChangedEventArgs e)
        {
            DeviceArrivedEventArgs device;
            if (e.SlotNumber == null || !_deviceList.TryGetValue(e.SlotNumber, out device))
            {
                return;
            }
            device.BatteryStatus = e.Status;
            device.ChargeLevel = e.ChargeLevel;
            if (device == ActiveDevice)
            {
                IpcBatteryStatus = e.Status;
                RaisePropertyChanged(() => ActiveDevice);
                RaisePropertyChanged(() => BatteryStatusUi);
            }
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendDevice_BatteryStatus(e.ChargeLevel.ToString(), e.Status.ToString(), e.DeviceId, e.UnitId);
            }
        }

        /// <summary>
        /// A running timer window shows the battery alert; otherwise the low battery notification
        /// opens.
        /// </summary>
        void IpcCommunicator_BatteryStatusStatusCriticalChanged(object sender, BatteryStatusChangedEventArgs e)
        {
            if (_timer != null)
            {
                RaiseStateChanged(PresenterUiStates.LowBatteryAlert);
            }
            else
            {
                _firmwareVm.LowBatteryNotificationView.Show();
            }
        }

        void IpcCommunicator_FirmwareInfoReceived(object sender, FirmwareVersionChangedEventArgs e)
        {
            _firmwareVersions[e.SlotNumber] = e.Version;
        }

        public string Firmware(DeviceArrivedEventArgs device)
        {
            string version;
            if (device != null && _firmwareVersions.TryGetValue(device.SlotNumber, out version))
            {
                return version;
            }
            return Properties.Resources.Firmware_version_unknown;
        }

        public void VibrateDevice()
        {
            IpcCommunicator.SendHapticFeedback(kHapticFeedbackIntensity, ActiveDeviceUnitId);
        }

        #endregion

        #region Windows

        void IpcCommunicator_ShowUI(object sender, EventArgs e)
        {
            TemporaryVisibleMode = true;
            MainWindowRef.ShowMainPopup();
        }

        private void OpenAdvancedSettingsWindow()
        {
            if (AdvancedSettingsWindow == null)
            {
                AdvancedSettingsWindow = new AdvancedSettings();
                AdvancedSettingsWindow.DataContext = AdvancedVm;
                AdvancedSettingsWindow.Closed += AdvancedSettingsWindow_Closed;
            }
        }

        private void AdvancedSettingsWindow_Closed(object sender, EventArgs e)
        {
            AdvancedSettingsWindow.Dispose();
            AdvancedSettingsWindow = null;
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendAdvancedSettings_WindowStatus("close");
            }
        }

        public void ShowAdvancedSettingsAboutTab()
        {
            OpenAdvancedSettingsWindow();
            AdvancedSettingsWindow.Show();
            AdvancedSettingsWindow.ShowAboutTab();
            AdvancedSettingsWindow.Activate();
        }

        /// <summary>
        /// The connectivity pane is made visible before a new window first shows, so that the
        /// window picks its first tab. Pair Now starts pairing once the pane is loaded.
        /// </summary>
        public void ShowAdvancedSettingsConnectivityTab(bool isPairNow)
        {
            if (AdvancedSettingsWindow == null)
            {
                OpenAdvancedSettingsWindow();
                AdvancedSettingsWindow.ConnectivityView.Visibility = Visibility.Visible;
            }
            AdvancedSettingsWindow.Show();
            AdvancedSettingsWindow.Activate();
            if (isPairNow)
            {
                AdvancedSettingsWindow.ShowConnectivityTab();
                AdvancedSettingsWindow.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    AdvancedVm.ConnectivityVw.StartUnifiedPairing();
                }));
            }
        }

        public void GoToHighlightView()
        {
            IsBackButtonVisible = true;
            RaiseStateChanged(PresenterUiStates.HighlightViewState);
        }

        private void RaiseStateChanged(PresenterUiStates state)
        {
            StateChanged?.Invoke(this, new StateChangedEventArgs { StateName = state.ToString(), UseTransitions = true });
        }

        /// <summary>
        /// Once enough launches have passed, the menu opens on the dialog about the companion app.
        /// </summary>
        public bool IsTimeToShowDownloadKirosDialog()
        {
            // With the companion app installed (OpenKiros starts it from this path), the menu opens
            // on the dialog that offers it instead.
            if (File.Exists(@"C:\Program Files\FenleRixPlus\fenlerixplus.exe"))
            {
                RaiseStateChanged(PresenterUiStates.OpenKirosViewState);
                if (!SuppressAnalytics)
                {
                    UIToAnalyticsMethods.SendOpenKirosMessageShown(ActiveDeviceId, ActiveDeviceUnitId, (ActiveDevice != null) ? ActiveDevice.ExtendedModelId : 0);
                }
                return true;
            }
            if (_launchCount < kLaunchesBeforeDownloadKirosDialog)
            {
                return false;
            }
            RaiseStateChanged(PresenterUiStates.DownloadKirosViewState);
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendDownloadKirosMessageShown(ActiveDeviceId, ActiveDeviceUnitId, (ActiveDevice != null) ? ActiveDevice.ExtendedModelId : 0);
            }
            return true;
        }

        public void ResetLaunchCounter()
        {
            _launchCount = 0;
            SaveSettings();
        }

        #endregion

        #region Software and firmware update

        /// <summary>
        /// Asks the manager for software and firmware updates; the answers are then shown even
        /// with automatic updates off.
        /// </summary>
        public void SetForceUpdateRequested()
        {
            UserRequestedCheckNow = true;
            IsUpdateReportExpected = true;
            FirmwareUpdateClose = false;
            _ipcCommunicator.SendFullSoftwareUpdateCheck();
        }

        /// <summary>
        /// An update is announced when automatic updates are on or the user asked for the check;
        /// in hidden mode only while the tray icon shows.
        /// </summary>
        void IpcCommunicator_SoftwareUpdateReceived(object sender, SoftwareUpdateResultsEventArgs e)
        {
            Software_UpToDate = !e.IsAvailable;
            if (!e.IsAvailable)
            {
                // The manager reports an up-to-date app this way; it has no message of its own.
                IpcCommunicator_SoftwareUpToDate(sender, e);
            }
            else if ((AdvancedVm.SoftwareAutoUpdate || UserRequestedCheckNow) && IsTrayIconVisible)
            {
                if (_softwareUpdateView == null)
                {
                    _softwareUpdateView = new SoftwareUpdateView();
                    _softwareUpdateView.DataContext = this;
                }
                _softwareUpdateView.ShowWindow();
            }
            UserRequestedCheckNow = false;
        }

        /// <summary>
        /// An up-to-date report closes the update pop-up; it is confirmed only when the user
        /// asked for the check.
        /// </summary>
        void IpcCommunicator_SoftwareUpToDate(object sender, EventArgs e)
        {
            Software_UpToDate = true;
            ClosedSoftwareUpdate?.Invoke(this, EventArgs.Empty);
            if (UserRequestedCheckNow)
            {
                new SoftwareUpToDate().Show();
            }
            UserRequestedCheckNow = false;
        }

        void IpcCommunicator_FWUpdateCheckIsDone(object sender, EventArgs e)
        {
            IsUpdateReportExpected = false;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Reads settings.json. A missing or unreadable file starts from the defaults.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                if (File.Exists(kSettingsFileName))
                {
                    _config = JsonConvert.DeserializeObject<ConfigMain>(File.ReadAllText(kSettingsFileName));
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogError(String.Format("MainViewModel: settings.json could not be read: {0}", exception.Message));
            }
            if (_config == null)
            {
                _config = new ConfigMain();
            }

            Useroptions userOptions = ReadUserOptions();
            if (userOptions != null)
            {
                _config.Useroptions = userOptions;
            }
            if (_config.Useroptions != null && _config.Useroptions.Useroption != null && _config.Useroptions[kHiddenModeKey] != null)
            {
                IsHiddenMode = _config.Useroptions[kHiddenModeKey].Value == "1";
            }

            // A timer that was switched off is stored as None.
            IsTimerEnabled = _config.Timer != TimerEnum.None;
            CurrentTimerSelection = _config.Timer;
            CountdownAlerts = _config.CountdownAlerts ?? new Dictionary<TimerEnum, CountdownAlert[]>
            {
                { TimerEnum.min15, NewCountdownAlerts() },
                { TimerEnum.min30, NewCountdownAlerts() },
                { TimerEnum.min60, NewCountdownAlerts() },
                { TimerEnum.Custom, NewCountdownAlerts() },
            };
            ClockAlerts = _config.ClockAlerts ?? new ClockAlert[] { new ClockAlert(), new ClockAlert(), new ClockAlert() };
            if (_config.AdvancedSettings != null)
            {
                AdvancedVm.SoftwareAutoUpdate = _config.AdvancedSettings.SoftwareAutoUpdate;
            }
            else
            {
                // Until settings.json holds it, the choice made at install is read from the options
                // file.
                AdvancedVm.SoftwareAutoUpdate = App.GetUserSettings(App.GetSoftwareSettings(), AdvancedVm.SoftwareAutoUpdate, App.kAutomaticCheckForUpdatesKey);
            }
            _launchCount = _config.LaunchCount;
            LoadDeviceSelections();
        }

        private static CountdownAlert[] NewCountdownAlerts()
        {
            return new CountdownAlert[] { new CountdownAlert(), new CountdownAlert(), new CountdownAlert() };
        }

        /// <summary>
        /// The user options come from the options.xml, read the way App reads it. Without that file the
        /// ones settings.json already holds stay.
        /// </summary>
        private static Useroptions ReadUserOptions()
        {
            try
            {
                string options = App.GetSoftwareSettings();
                if (options.Length > 0)
                {
                    return new Useroptions
                    {
                        Useroption = XDocument.Parse(options).Descendants("useroption")
                            .Select(x => new Useroption { Name = (string)x.Attribute("name"), Value = (string)x.Attribute("value") })
                            .ToArray()
                    };
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogError(String.Format("MainViewModel: options file could not be read: {0}", exception.Message));
            }
            return null;
        }

        /// <summary>
        /// Applies the custom actions and the highlight stored for the selected kind of device.
        /// </summary>
        private void LoadDeviceSelections()
        {
            bool suppressAnalytics = SuppressAnalytics;
            bool isInitializing = IsMainVmInitializing;
            SuppressAnalytics = true;
            IsMainVmInitializing = true;

            CustomActionEnum action;
            ControlidTask task = GetControlTask(FeatureControlId.HoldNext);
            if (task != null && Enum.TryParse(task.Class, out action))
            {
                if (task.Params != null && task.Params.ContainsKey(kKeystrokeParam))
                {
                    _nextButtonCustomKeystroke = task.Params[kKeystrokeParam];
                }
                CurrentCustomActionSelection = action;
            }
            task = GetControlTask(FeatureControlId.HoldBack);
            if (task != null && Enum.TryParse(task.Class, out action))
            {
                CurrentBackButtonActionSelection = action;
            }
            task = GetControlTask(FeatureControlId.Pointer);
            if (task != null && task.Params != null && task.Params.ContainsKey(kActiveParam))
            {
                SelectedHighlight.IsActive = task.Params[kActiveParam] == "1";
            }

            SuppressAnalytics = suppressAnalytics;
            IsMainVmInitializing = isInitializing;
        }

        /// <summary>
        /// Writes settings.json. Nothing is written while the stored selections are being applied.
        /// </summary>
        private void SaveSettings()
        {
            if (IsMainVmInitializing)
            {
                return;
            }
            try
            {
                _config.Timer = IsTimerEnabled ? CurrentTimerSelection : TimerEnum.None;
                _config.CountdownAlerts = CountdownAlerts;
                _config.ClockAlerts = ClockAlerts;
                _config.AdvancedSettings = AdvancedVm;
                _config.LaunchCount = _launchCount;
                File.WriteAllText(kSettingsFileName, JsonConvert.SerializeObject(_config, Formatting.Indented));
            }
            catch (Exception exception)
            {
                Logger.Instance.LogError(String.Format("MainViewModel: settings.json could not be written: {0}", exception.Message));
            }
        }

        private Device SelectedDeviceSettings
        {
            get
            {
                if (DeviceTypeSelected == DeviceTypeSelected.Baffin)
                {
                    return _config.Baffin ?? (_config.Baffin = new Device());
                }
                return _config.Spotlight ?? (_config.Spotlight = new Device());
            }
        }

        private ControlidTask GetControlTask(FeatureControlId controlId)
        {
            Device device = SelectedDeviceSettings;
            if (device.Features == null || device.Features.Feature == null)
            {
                return null;
            }
            Feature feature = device.Features[kControlsFeatureId];
            if (feature == null || feature.Controlids == null || feature.Controlids.Controlid == null)
            {
                return null;
            }
            Controlid control = feature.Controlids[controlId.ToString()];
            return (control != null) ? control.ControlidTask : null;
        }

        /// <summary>
        /// Stores what a control of the selected device does, then has the manager apply it.
        /// </summary>
        private void SetControlTask(FeatureControlId controlId, ControlidTask task)
        {
            if (IsMainVmInitializing)
            {
                return;
            }
            Device device = SelectedDeviceSettings;
            if (device.Features == null || device.Features.Feature == null)
            {
                device.Features = new Features { Feature = new Feature[0] };
            }
            Feature feature = device.Features[kControlsFeatureId];
            if (feature == null)
            {
                feature = new Feature { Id = kControlsFeatureId, Controlids = new Controlids { Controlid = new Controlid[0] } };
                device.Features.Feature = device.Features.Feature.Concat(new[] { feature }).ToArray();
            }
            Controlid control = feature.Controlids[controlId.ToString()];
            if (control == null)
            {
                control = new Controlid { Id = controlId.ToString() };
                feature.Controlids.Controlid = feature.Controlids.Controlid.Concat(new[] { control }).ToArray();
            }
            control.ControlidTask = task;
            SaveSettings();
            if (ActiveDevice != null)
            {
                _ipcCommunicator.UpdateSettings(ActiveDeviceId, 0, (ushort)controlId, ActiveDeviceUnitId);
            }
        }

        private void SaveNextButtonAction()
        {
            ControlidTask task = new ControlidTask { Class = CurrentCustomActionSelection.ToString() };
            if (CurrentCustomActionSelection == CustomActionEnum.CustomKeystroke && NextButtonCustomKeystroke != null)
            {
                task.Params = new Dictionary<string, string> { { kKeystrokeParam, NextButtonCustomKeystroke } };
            }
            SetControlTask(FeatureControlId.HoldNext, task);
        }

        public void AssignNextButtonCustomKeystroke(string keystroke)
        {
            _nextButtonCustomKeystroke = keystroke;
            RaisePropertyChanged(() => NextButtonCustomKeystroke);
            CurrentCustomActionSelection = CustomActionEnum.CustomKeystroke;
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendActiveSettings_HoldNext_CustomKey(keystroke, ActiveDeviceId, ActiveDeviceUnitId);
            }
        }

        private void SelectedHighlight_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsActive")
            {
                return;
            }
            SetControlTask(FeatureControlId.Pointer, new ControlidTask
            {
                Class = SelectedHighlight.XmlName,
                Params = new Dictionary<string, string> { { kActiveParam, SelectedHighlight.IsActive ? "1" : "0" } }
            });
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendActiveSettings_Spotlight_OnOff(SelectedHighlight.IsActive, ActiveDeviceId, ActiveDeviceUnitId);
            }
        }

        /// <summary>
        /// The alert panes change an alert in place; each change is saved and reported, the
        /// times as SendPresentationTimerStatus writes them.
        /// </summary>
        public void CountdownAlertChanged(CountdownAlert alert)
        {
            SaveSettings();
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendCustomCountDown_Alert_Values(alert.AlertTime.ToString(), alert.IsAlertEnabled, CurrentTimerSelection);
            }
        }

        public void ClockAlertChanged(ClockAlert alert)
        {
            SaveSettings();
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendClockAlertValues(alert.AlertTime.HasValue ? alert.AlertTime.Value.ToString("hh:mm tt") : null, alert.IsAlertEnabled);
            }
        }

        private void AdvancedVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SaveSettings();
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendAdvanceSettings_Software_AutoUpdate(AdvancedVm.SoftwareAutoUpdate ? "on" : "off");
            }
        }

        #endregion

        #region Timer

        /// <summary>
        /// A timer that is switched on waits for the first key press of a presentation; one that
        /// is switched off closes its window.
        /// </summary>
        private void OnTimerSettingChanged()
        {
            if (IsMainVmInitializing)
            {
                return;
            }
            SaveSettings();
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendActiveSettings_CurrentTimerSelection(CurrentTimerSelection, IsTimerEnabled);
            }
            StopTimer();
            BeginWaitingForTimerStart();
        }

        void IpcCommunicator_PresentationInvoked(object sender, EventArgs e)
        {
            BeginWaitingForTimerStart();
        }

        /// <summary>
        /// From here the first key press seen in a presentation starts the timer: the keyboard
        /// hook reports keys in any program, and during a presentation the presenter's buttons
        /// are tracked as well.
        /// </summary>
        private void BeginWaitingForTimerStart()
        {
            if (IsTimerEnabled && CurrentTimerSelection != TimerEnum.None && _timer == null && MainWindowRef != null)
            {
                IsStartTimerPending = true;
                MainWindowRef.BeginKeyTracking();
            }
        }

        public void KeyDownWhileStartTimerPending(object sender, string key)
        {
            if (!IsStartTimerPending)
            {
                return;
            }
            IsStartTimerPending = false;
            MainWindowRef.EndKeyTracking();
            StartTimer();
        }

        private void StartTimer()
        {
            Logger.Instance.LogDebug(String.Format("MainViewModel: starting the {0} timer", CurrentTimerSelection));
            _timerStarted = DateTime.Now;
            _lastTimeLeft = TimerDuration;
            _lastClockAlertMinute = -1;
            _isPm = null;
            if (TimerWindow == null)
            {
                TimerDisplayControl timerWindow = new TimerDisplayControl();
                timerWindow.DataContext = this;
                timerWindow.Show();
            }
            _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _timer.Tick += Timer_Tick;
            _timer.Start();
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendTimerWindow_Status("open");
            }
        }

        private void StopTimer()
        {
            IsStartTimerPending = false;
            if (_timer == null)
            {
                return;
            }
            _timer.Stop();
            _timer = null;
            if (TimerWindow != null)
            {
                TimerWindow.Dispose();
                TimerWindow.Close();
                TimerWindow = null;
            }
            if (!SuppressAnalytics)
            {
                UIToAnalyticsMethods.SendTimerWindow_Status("close");
            }
        }

        private TimeSpan TimerDuration
        {
            get
            {
                switch (CurrentTimerSelection)
                {
                    case TimerEnum.min15:
                        return TimeSpan.FromMinutes(15);
                    case TimerEnum.min30:
                        return TimeSpan.FromMinutes(30);
                    case TimerEnum.min60:
                        return TimeSpan.FromMinutes(60);
                    case TimerEnum.Custom:
                        return TimeSpan.FromMinutes(_config.CustomTimerValue);
                    default:
                        return TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// The clock switches AM and PM and fires its alerts at their minute; a countdown fires an
        /// alert as its time left passes the alert time, and once more when it runs out. Each
        /// alert also vibrates the active device.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            if (CurrentTimerSelection == TimerEnum.Clock)
            {
                bool isPm = now.Hour >= 12;
                if (_isPm != isPm)
                {
                    _isPm = isPm;
                    (isPm ? PM : AM)?.Invoke(this, EventArgs.Empty);
                }
                int minuteOfDay = now.Hour * 60 + now.Minute;
                if (minuteOfDay != _lastClockAlertMinute && ClockAlerts != null &&
                    ClockAlerts.Any(a => a.IsAlertEnabled && a.AlertTime.HasValue && a.AlertTime.Value.Hour * 60 + a.AlertTime.Value.Minute == minuteOfDay))
                {
                    _lastClockAlertMinute = minuteOfDay;
                    RaiseStateChanged(PresenterUiStates.ClockAlert);
                    VibrateDevice();
                }
                RaisePropertyChanged(() => ClockTime);
                return;
            }

            TimeSpan timeLeft = TimerDuration - (now - _timerStarted);
            CountdownAlert[] alerts = CurrentCountdownAlerts;
            if ((alerts != null && alerts.Any(a => a.IsAlertEnabled && _lastTimeLeft > a.AlertTime && timeLeft <= a.AlertTime)) ||
                (_lastTimeLeft > TimeSpan.Zero && timeLeft <= TimeSpan.Zero))
            {
                RaiseStateChanged(PresenterUiStates.TimerAlert);
                VibrateDevice();
            }
            _lastTimeLeft = timeLeft;
            RaisePropertyChanged(() => MinutesLeft);
            RaisePropertyChanged(() => SecondsLeft);
            RaisePropertyChanged(() => AlertMinutesLeft);
        }

        public void TimerAlertComplete()
        {
            ReturnToNeutralState();
        }

        public void BatteryAlertComplete()
        {
            ReturnToNeutralState();
        }

        public void ReturnToNeutralState()
        {
            RaiseStateChanged(PresenterUiStates.NormalAlert);
        }

        #endregion

        #region Cleanup

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            Cleanup();
            Dispose();
        }

        /// <summary>
        /// Stops the timer and lets go of the manager's events.
        /// </summary>
        public override void Cleanup()
        {
            StopTimer();
            UnsubscribeIpc();
            base.Cleanup();
        }

        /// <summary>
        /// Releases the IpcCommunicator, which stops the pipe service.
        /// </summary>
        public void Dispose()
        {
            _firmwareVm.Dispose();
            _ipcCommunicator.Dispose();
        }

        #endregion
    }
}
