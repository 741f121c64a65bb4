/*
 * Runs a first-run onboarding flow as a view model. A table of receivers and presenters, keyed by
 * slot number, is filled from IpcCommunicator events, and each arrival, departure, connectivity or
 * battery change and button press is passed on to whichever OnboardingState is current. The
 * constructor copies device settings files, opens the IPC link, builds one instance of every state
 * and subscribes to IPC events. Start then registers a machine-wide shutdown event, backs up the
 * presenter XML settings and asks for device enumeration, and the end of enumeration picks the
 * first state. Commands and SetState move between states, calling StateExit on the old one and
 * StateEntry on the new one.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using FenleRix;
using FenleRix.IPC.Types;
using FenleRix.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using TaltaRel;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Utils;

namespace CyriLia
{
    /// <summary>
    /// Raises PropertyChanged through ViewModelBase for State, IsBLESupported and IsBLETurnedOn,
    /// while DeviceColor and DeviceConnectionType raise their own plain events.
    /// </summary>
    class Onboarding : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Resolved once per process when the type is first used. It serves as the source folder of
        /// the bundled settings files and as the base for the relative ..\..\Devices paths in
        /// PreservePresenterSettings.
        /// </summary>
        static string installedAppFolder = Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.AppData);
        static string userPath = Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.Users);

        /// <summary>
        /// Stays Unknown until the first presenter arrives and becomes DefaultPresenter.
        /// </summary>
        ConnectionType _deviceConnectionType = ConnectionType.Unknown;
        private DeviceColor _deviceColor;
        private OnboardingState _state;
        /// <summary>
        /// One entry per slot number; a later arrival on the same slot replaces the earlier entry,
        /// whether it was a receiver or a presenter.
        /// </summary>
        private readonly Dictionary<string, DeviceArrivedEventArgs> _devices = new Dictionary<string, DeviceArrivedEventArgs>();
        /// <summary>
        /// Filled only by _ipc_EmptyReceiverArrived, and no code here removes entries. A slot
        /// listed here keeps a newly arriving receiver on that slot out of _devices.
        /// </summary>
        private readonly Dictionary<string, DeviceArrivedEventArgs> _emptyReceivers = new Dictionary<string, DeviceArrivedEventArgs>();
        private readonly IpcCommunicator _ipc;
        public event EventHandler DeviceColorChanged;
        public event EventHandler DeviceConnectionTypeChanged;
        public event OnboardingStateChangedHandler StateChanged;
        public event OnboardingErrorHandler Error;

        public event EventHandler BringToFrontEvent;
        public event EventHandler StartSecondsCountdownEvent;

        public int ChargingAttemptCount = 0;

        /// <summary>
        /// Wraps LoadSettings with a fixed model id and logs and swallows any exception, so the
        /// constructor goes on even if the settings files can't be prepared.
        /// </summary>
        public void LoadDeviceSettings()
        {
            try
            {
                string modelId = "6b503";
                this.LoadSettings(modelId);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(string.Format("LoadDeviceSettings() - Exception : {0}", ex.Message));
                Logger.Instance.LogException(ex);
            }
        }
        /// <summary>
        /// Builds source paths directly in AppData and destination paths two levels above it under
        /// Devices\&lt;modelId&gt;. For modelId "6b503" the XML goes from &lt;AppData&gt;\6b503.xml
        /// to &lt;AppData&gt;\..\..\Devices\6b503\6b503.xml. The copy runs only if either
        /// destination file is missing, and then both are overwritten.
        /// </summary>
        private void LoadSettings(string modelId)
        {
            Logger.Instance.LogInfo(string.Format("Loading the settings for modelId:{0}", modelId));
            string jsonfile = Path.Combine(Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.AppData), "userSettings.json");
            string xmlfile = Path.Combine(Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.AppData), string.Format("{0}.xml", modelId));
            string wjsonfile = Path.Combine(Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.AppData), string.Format("..\\..\\Devices\\{0}\\userSettings.json", modelId));
            string wxmlfile = Path.Combine(Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.AppData), string.Format("..\\..\\Devices\\{0}\\{0}.xml", modelId));

            //check if file exist to avoid copy each time
            if (!File.Exists(wxmlfile) || !File.Exists(wjsonfile))
            {
                try
                {
                    Logger.Instance.LogInfo(string.Format("LoadDeviceSettings() - Begin copying files to program data folder."));
                    //if not exist folder and files
                    Directory.CreateDirectory(Path.GetDirectoryName(wxmlfile));

                    // If this copy throws, the XML copy is skipped and the catch below only logs
                    // the error.
                    File.Copy(jsonfile, wjsonfile, true);
                    File.Copy(xmlfile, wxmlfile, true);
                    Logger.Instance.LogInfo(string.Format("LoadDeviceSettings() - Finish copying files to program data folder."));
                }
                catch (Exception e)
                {
                    Logger.Instance.LogError(string.Format("LoadDeviceSettings() - Exception copying files to program data folder : {0}", e.Message));
                    Logger.Instance.LogException(e);
                }
            }
        }

        #region ctr

        /// <summary>
        /// Settings files are copied first, then the IPC link is opened and the states are built.
        /// IPC events are subscribed last, so handlers such as _ipc_EnumerationFinished only run
        /// once every state property is set.
        /// </summary>
        public Onboarding()
        {
            LoadDeviceSettings();
            _ipc = new IpcCommunicator(true);
            BuildStates();
            SubscribeIPC();
        }

        #endregion
        #region IDisposable
        /// <summary>
        /// Cleanup is the ViewModelBase hook and runs before the IPC link is disposed.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            _ipc.Dispose();
        }
        #endregion

        #region States
        /// <summary>
        /// Each state is created once in BuildStates and reused for the life of this object, which
        /// is what lets SetState compare states by reference.
        /// </summary>
        public OnboardingState First { get; private set; }
        public OnboardingState Splash { get; private set; }
        public OnboardingState DevicePicker { get; private set; }
        public OnboardingState Introducing { get; private set; }
        public OnboardingState Charge { get; private set; }
        public OnboardingState Charging { get; private set; }
        public OnboardingState Charged { get; private set; }
        public OnboardingState Pulsing { get; private set; }
        public OnboardingState PlugReceiver { get; private set; }
        public OnboardingState Connect { get; private set; }
        public OnboardingState Connected { get; private set; }
        public OnboardingState TurnOnBluetooth { get; private set; }
        public OnboardingState HoldButtons { get; private set; }
        public OnboardingState StartTour { get; private set; }
        public OnboardingState NextSlide { get; private set; }
        public OnboardingState PreviousSlide { get; private set; }
        public OnboardingState Cursor { get; private set; }
        public OnboardingState Link { get; private set; }
        public OnboardingState PresentationStart { get; private set; }
        public OnboardingState Presentation { get; private set; }
        public OnboardingState GotBasics { get; private set; }

        /// <summary>
        /// Null until the first SetState call, and changed only through SetState.
        /// </summary>
        public OnboardingState State { get { return _state; } }

        public DeviceColor DeviceColor
        {
            get { return _deviceColor; }
            // Raises DeviceColorChanged on every assignment, even when the value is unchanged.
            private set
            {
                _deviceColor = value;
                DeviceColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ConnectionType DeviceConnectionType
        {
            get { return _deviceConnectionType; }
            // Raises DeviceConnectionTypeChanged on every assignment, even when the value is
            // unchanged.
            private set
            {
                _deviceConnectionType = value;
                DeviceConnectionTypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }


        #endregion
        #region "Analytics"
        /// <summary>
        /// Opens or creates a named manual-reset event in the Global namespace and grants the
        /// Everyone SID full control, so processes of other users and sessions can open and signal
        /// it. A thread-pool wait with no timeout then runs the callback once the event is set.
        /// createdNew is only logged: an existing event of that name is used the same way as a new
        /// one.
        /// </summary>
        private void RegisterGlobalShutdownEvent()
        {
            Logger.Instance.LogInfo("entered register global shutdown event");
            string eventName = @"Global\LPresenterManagerGlobal-{823931F7-452F-4644-8F71-5E1234403424}";
            Logger.Instance.LogInfo($"RegisterGlobalShutdownEvent() - Global Shutdown event key: {eventName}");

            bool createdNew;
            EventWaitHandleSecurity ewhSecurity = new EventWaitHandleSecurity();
            Logger.Instance.LogInfo($"RegisterGlobalShutdownEvent() - Obtained EventWaitHandleSecurity: {ewhSecurity.ToString()}");

            SecurityIdentifier everyoneSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            ewhSecurity.AddAccessRule(new EventWaitHandleAccessRule(everyoneSid, EventWaitHandleRights.FullControl, AccessControlType.Allow));
            Logger.Instance.LogInfo("RegisterGlobalShutdownEvent() - Added EventWaitHandleAccessRule for Everyone");

            var ewh = new EventWaitHandle(false, EventResetMode.ManualReset, eventName, out createdNew, ewhSecurity);
            Logger.Instance.LogInfo($"RegisterGlobalShutdownEvent() - EventWaitHandle result (createdNew={createdNew}): {ewh.ToString()}");

            // executeOnlyOnce is true, so the callback fires a single time. The infinite timeout
            // means timedOut is never true in the callback.
            ThreadPool.RegisterWaitForSingleObject(ewh, RegisterGlobalShutdownEvent_Callback, null, Timeout.Infinite, true);
            Logger.Instance.LogInfo("RegisterGlobalShutdownEvent() - Registered threadpool wait handle callback (done)");

            Logger.Instance.LogInfo("ended register global shutdown event" + Environment.NewLine);
        }
        /// <summary>
        /// Runs on a thread-pool thread, so the analytics call is marshalled to the UI dispatcher.
        /// Any failure there is logged at debug level, and the process exits with code 0 either
        /// way.
        /// </summary>
        private void RegisterGlobalShutdownEvent_Callback(object state, bool timedOut)
        {
            Logger.Instance.LogInfo("entered global shutdown event");
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UIToAnalytics.Instance.UnInstall_Application();
                });
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"[Analytics] Error occured while the executing the UIToAnalytics.UnInstall_Application() in RegisterGlobalShutdownEvent_Callback with exception {ex.Message}");
            }
            Logger.Instance.LogInfo("before exit to global shutdown event");
            // Ends the process directly, without running Dispose.
            System.Environment.Exit(0);
        }
        #endregion "Analytics"
        #region Methods
        /// <summary>
        /// Works in two phases. First, if the per-user XML is missing, it seeds the user copies and
        /// the ProgramData-relative copies from the AppData originals, copying each only when
        /// absent. Second, if no backup named "&lt;xml&gt;_" exists, it moves the user XML to that
        /// backup and puts a fresh bundled copy in its place; RestoreSettings reverses this. Last,
        /// it asks the device to reset its settings. Any exception is logged and skips the
        /// remaining steps.
        /// </summary>
        public void PreservePresenterSettings()
        {
            try
            {
                // Paths under the Users special folder, e.g. <Users>\devices\6b503\6b503.xml for
                // the XML.
                string presenterSettingsFilePath = string.Format("{0}\\devices\\userSettings.json", userPath);
                string presenterSettingsXMLFile = string.Format("{0}\\devices\\{1}\\{1}.xml", userPath, "6b503");

                // in application installtion folder
                string localFileJson = Path.Combine(installedAppFolder, "userSettings.json");
                string localFileXML = Path.Combine(installedAppFolder, string.Format("{0}.xml", "6b503"));

                string presenterSettingsFileProgramData = Path.Combine(installedAppFolder, string.Format("..\\..\\Devices\\userSettings.json"));
                string presenterSettingsXMLFileProgramData = Path.Combine(installedAppFolder, string.Format("..\\..\\Devices\\{0}\\{0}.xml", "6b503"));

                if (!File.Exists(presenterSettingsXMLFile))
                {

                    Directory.CreateDirectory(Path.GetDirectoryName(presenterSettingsXMLFile));
                    Directory.CreateDirectory(Path.GetDirectoryName(presenterSettingsXMLFileProgramData));
                    if (!File.Exists(presenterSettingsFilePath))
                    {
                        // File.Copy without overwrite throws if the target exists, which is why
                        // each copy here is guarded by an existence check.
                        File.Copy(localFileJson, presenterSettingsFilePath);
                    }
                    if (!File.Exists(presenterSettingsFileProgramData))
                    {
                        File.Copy(localFileJson, presenterSettingsFileProgramData);
                    }

                    // Needs no check, because the enclosing condition proved this file absent. It
                    // throws if the AppData source is missing, and the catch then ends the method.
                    File.Copy(localFileXML, presenterSettingsXMLFile);
                    if (!File.Exists(presenterSettingsXMLFileProgramData))
                    {
                        File.Copy(localFileXML, presenterSettingsXMLFileProgramData);
                    }
                }

                // The backup is taken only once. While "<xml>_" exists, the current user XML is
                // left as it is, so repeated Start calls keep the first preserved copy.
                if (!File.Exists(presenterSettingsXMLFile + "_"))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(presenterSettingsXMLFile));

                    File.Delete(presenterSettingsXMLFile + "_");
                    // The user XML becomes the backup, and the bundled default then takes its
                    // original name; overwrite is allowed on that copy.
                    File.Move(presenterSettingsXMLFile, presenterSettingsXMLFile + "_");
                    File.Copy(localFileXML, presenterSettingsXMLFile, true);
                }

                // DefaultPresenter is static, so it may already be set by an earlier Onboarding
                // instance.
                if (DefaultPresenter != null)
                {
                    _ipc.UpdateSettings(DefaultPresenter.DeviceId, 0, 0, DefaultPresenter.UnitId);//reset device settings to default.
                }
            }
            catch (Exception exp)
            {
                Logger.Instance.LogException(exp);
            }
        }
        /// <summary>
        /// Undoes the backup only when both the current XML and "&lt;xml&gt;_" exist: it deletes
        /// the current file and renames the backup back. The device reset below sits outside the
        /// try, so it runs even if the file steps fail.
        /// </summary>
        public void RestoreSettings()
        {
            try
            {
                string presenterSettingsXMLFile = string.Format("{0}\\devices\\{1}\\{1}.xml", userPath, "6b503");
                if (File.Exists(presenterSettingsXMLFile))
                {
                    if (File.Exists(presenterSettingsXMLFile + "_"))
                    {

                        File.Delete(presenterSettingsXMLFile);
                        File.Move(presenterSettingsXMLFile + "_", presenterSettingsXMLFile);
                        File.Delete(presenterSettingsXMLFile + "_");
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.Instance.LogException(exp);
            }

            if (DefaultPresenter != null)
            {
                _ipc.UpdateSettings(DefaultPresenter.DeviceId, 0, 0, DefaultPresenter.UnitId);
            }
        }
        #endregion
        #region Props

        //gets only the subset of presenters that are in the state arrived
        public IEnumerable<DeviceArrivedEventArgs> Presenters
        {
            // A lazy filter over _devices. Each enumeration reads the dictionary again, so the
            // result follows later arrivals and departures.
            get
            {
                return _devices.Values.Where(d => d.DeviceType == DeviceType.GuruPresenter);
            }
        }

        //gets only the subset of receivers that are in the state arrived
        public IEnumerable<DeviceArrivedEventArgs> Receivers
        {
            get
            {
                return _devices.Values.Where(d => d.DeviceType == DeviceType.LongRangeReceiver);
            }
        }

        //gets only the subset of empty receivers
        public IEnumerable<DeviceArrivedEventArgs> EmptyReceivers
        {
            get
            {
                // Drawn from _emptyReceivers, not _devices, so these receivers never show up in
                // Receivers.
                return _emptyReceivers.Values.Where(d => d.DeviceType == DeviceType.LongRangeReceiver);
            }
        }

        // Check if DevdiceType is Baffin != Spotlight based on Device IDs
        public int BaffinPresenters => (Presenters.Count() <= 0) ? 0 : Presenters.Where(p => p.DeviceId == 439557u).Count();
        /// <summary>
        /// Each count enumerates Presenters or Receivers again and counts the entries whose
        /// DeviceId equals one fixed value; an empty list gives 0.
        /// </summary>
        public int BaffinReceivers => (Receivers.Count() <= 0) ? 0 : Receivers.Where(r => r.DeviceId == 50496u).Count();

        public int SpotlightPresenters => (Presenters.Count() <= 0) ? 0 : Presenters.Where(p => p.DeviceId == 439555u).Count();
        public int SpotlightReceivers => (Receivers.Count() <= 0) ? 0 : Receivers.Where(r => r.DeviceId == 50494u).Count();
        public TaltaRel.Interop.DeviceTypeSelected DevicePickedByUser;

        /// <summary>
        /// True when at least one presenter or one receiver of that family is present.
        /// </summary>
        public bool BaffinDeviceAvailable => this.BaffinPresenters > 0 || this.BaffinReceivers > 0;
        public bool SpotlightDeviceAvailable => this.SpotlightPresenters > 0 || this.SpotlightReceivers > 0;

        private bool _isBleSupported;
        private bool _isBleTurnedOn;

        public bool IsBLESupported
        {
            get
            {
                return _isBleSupported;
            }
            // Set by CheckBLEStatus, and raises PropertyChanged on every assignment.
            private set
            {
                _isBleSupported = value;
                base.RaisePropertyChanged("IsBLESupported");
            }
        }

        public bool IsBLETurnedOn
        {
            get
            {
                return _isBleTurnedOn;
            }
            private set
            {
                _isBleTurnedOn = value;
                RaisePropertyChanged("IsBLETurnedOn");
            }
        }

        public ICommand BluetoothConnectCommand
        {
            // Each read returns a new RelayCommand. On every execution it reads the Bluetooth
            // status again and then goes to HoldButtons when the radio is on, or to
            // TurnOnBluetooth otherwise.
            get
            {
                return new RelayCommand(delegate ()
                {
                    CheckBLEStatus();

                    if (IsBLETurnedOn)
                    {
                        SetState(HoldButtons, null);
                    }
                    else
                    {
                        SetState(TurnOnBluetooth, null);
                    }
                });
            }
        }

        public ICommand UnifyingConnectCommand
        {
            get
            {
                // Chooses the next state from the devices present. With no presenters it goes to
                // PlugReceiver, and with presenters but none connected it goes to Connect.
                // Otherwise only the first connected presenter is checked: a critical battery
                // leads to Charge, and anything else leads to Connected, with that presenter
                // handed to StateEntry.
                return new RelayCommand(delegate ()
                {

                    var presenters = Presenters;
                    if (presenters.Any())
                    {
                        var connectedPresenters = presenters.Where(presenter => presenter.IsConnected());

                        if (connectedPresenters.Any())
                        {
                            var presenter = connectedPresenters.First();

                            if (presenter.HasBatteryCritical())
                            {
                                SetState(Charge);
                            }
                            else
                            {
                                SetState(Connected, presenter);
                            }
                        }
                        else
                        {
                            SetState(Connect);
                        }
                    }
                    else
                    {
                        SetState(PlugReceiver);
                    }
                });
            }
        }

        public ICommand RestartCommand
        {
            get
            {
                return new RelayCommand(delegate ()
                {
                    // Always moves to NextSlide, whatever the current state is.
                    SetState(NextSlide);
                });
            }
        }
        #endregion

        /// <summary>
        /// Logs the state's type name, then passes the state as the sender of the Error event.
        /// </summary>
        public void RaiseError(OnboardingState state, OnboardingError error)
        {
            Logger.Instance.LogWarning($"RaiseError : {state.GetType().Name} {error}");
            Error?.Invoke(state, error);
        }

        #region TaltaRel wrapping methods
        /// <summary>
        /// Call after construction. The enumeration requested last produces the arrival events and
        /// the EnumerationFinished event that sets the first state.
        /// </summary>
        public void Start()
        {
            RegisterGlobalShutdownEvent();
            this.PreservePresenterSettings();
            _ipc.EnumerateDevices();
        }

        public void SendQueryBluetoothRadioStatus()
        {
            _ipc.SendQueryBluetoothRadioStatus();
        }

        public void SendQueryBatteryStatus(uint deviceId, uint unitId)
        {
            _ipc.SendQueryBatteryStatus(deviceId, unitId);
        }

        /// <summary>
        /// Static, so it is shared by all Onboarding instances. The first presenter passed to
        /// PresenterArrived sets it, and haptic feedback and the settings reset depend on it.
        /// </summary>
        public static DeviceArrivedEventArgs DefaultPresenter { get; set; }

        /// <summary>
        /// Removes whatever entry holds that slot; an absent slot is a no-op for Dictionary.Remove.
        /// The current state is told in every case.
        /// </summary>
        public void ReceiverDeparted(string slotNumber)
        {
            _devices.Remove(slotNumber);
            State.ReceiverDeparted();
        }

        /// <summary>
        /// Records the receiver only if DeviceHelpers accepts its DeviceId. A known slot is
        /// overwritten, and a new slot is added only if it isn't listed as an empty receiver. The
        /// state is told about every arrival, including filtered ones, through new args built from
        /// the DeviceId alone.
        /// </summary>
        public void ReceiverArrived(DeviceArrivedEventArgs receiver)
        {
            Logger.Instance.LogInfo($"Receiver Arrived : {receiver.DeviceId}");
            if (receiver != null && DeviceHelpers.IsGuruDeviceOrReceiver(receiver.DeviceId))
            {
                if (_devices.ContainsKey(receiver.SlotNumber))
                {
                    Logger.Instance.LogDebug($"Device exists in the list so overwrite the details, device#:{receiver.DeviceId}->{receiver.DeviceName} slot#: {receiver.SlotNumber} unit#:{receiver.UnitId}");
                    _devices[receiver.SlotNumber] = receiver;
                }
                else
                {
                    Logger.Instance.LogDebug($"Adding device to the list, device#:{receiver.DeviceId}->{receiver.DeviceName} slot#: {receiver.SlotNumber} unit#:{receiver.UnitId}");
                    if (!_emptyReceivers.ContainsKey(receiver.SlotNumber))
                    {
                        _devices.Add(receiver.SlotNumber, receiver);
                    }
                }

            }
            State.ReceiverArrived(new DeviceArrivedEventArgs(receiver.DeviceId));
        }

        /// <summary>
        /// Unknown slots are ignored and the state is not told. For a known slot the removed entry
        /// is passed to the state.
        /// </summary>
        public void PresenterDeparted(string slotNumber)
        {
            if (_devices.ContainsKey(slotNumber))
            {
                var presenter = _devices[slotNumber];
                _devices.Remove(slotNumber);
                State.PresenterDeparted(presenter);
            }
        }

        /// <summary>
        /// Records accepted presenters by slot like receivers, but without the empty-receiver
        /// check. The first presenter seen becomes DefaultPresenter and sets color and connection
        /// type, even if the filter rejected it. Later, an arrival matching the default's DeviceId
        /// and SlotNumber with ConnectivityStatus true refreshes them. Example: the first arrival
        /// on slot "1" becomes the default, and a later connected arrival of that device on slot
        /// "1" updates DeviceColor from its ExtendedModelId.
        /// </summary>
        public void PresenterArrived(DeviceArrivedEventArgs presenter)
        {
            if (presenter != null && DeviceHelpers.IsGuruDeviceOrReceiver(presenter.DeviceId))
            {
                if (_devices.ContainsKey(presenter.SlotNumber))
                {
                    Logger.Instance.LogDebug($"Device exists in the list so overwrite the details, device#:{presenter.DeviceId}->{presenter.DeviceName} slot#: {presenter.SlotNumber} unit#:{presenter.UnitId}");
                    _devices[presenter.SlotNumber] = presenter;
                }
                else
                {
                    Logger.Instance.LogDebug($"Adding device to the list, device#:{presenter.DeviceId}->{presenter.DeviceName} slot#: {presenter.SlotNumber} unit#:{presenter.UnitId}");
                    _devices.Add(presenter.SlotNumber, presenter);
                }
            }
            if (DefaultPresenter == null)
            {
                DefaultPresenter = presenter;
                DeviceColor = (DeviceColor)DefaultPresenter.ExtendedModelId;
                DeviceConnectionType = DefaultPresenter.ConnectivityType;
            }
            if (presenter.DeviceId == DefaultPresenter.DeviceId && presenter.SlotNumber == DefaultPresenter.SlotNumber && presenter.ConnectivityStatus)
            {
                DeviceColor = (DeviceColor)presenter.ExtendedModelId;
                DeviceConnectionType = presenter.ConnectivityType;
                Logger.Instance.LogDebug($"presenter received is the default presenter and its connectivity status is true hence setting device color:{DeviceColor} and device connection type:{DeviceConnectionType}");
            }
            State.PresenterArrived(presenter);
        }

        /// <summary>
        /// Set true by a ping reply of 0 and reset by CheckIPC, whose ping loop runs until it is
        /// true.
        /// </summary>
        public bool IPCInstantiated { get; set; }

        public void ShowUIMainMenu()
        {
            Logger.Instance.LogInfo($"Just before sending out pipe to show UI");
            PostToMgr.SendShowUI();
        }
        /// <summary>
        /// Uses the static IpcCommunicator method rather than _ipc, and reads
        /// DefaultPresenter.UnitId, so a presenter must have arrived first.
        /// </summary>
        public void SendHapticFeedback(uint intensity = 128)
        {
            IpcCommunicator.SendHapticFeedback(intensity, unitId: DefaultPresenter.UnitId);
            Logger.Instance.LogInfo($">> Buzz, buzz! Haptic feedback sent, value {intensity} with unitId:{DefaultPresenter.UnitId}.");
        }
        /// <summary>
        /// Uses a named mutex as a probe. If another process already has a mutex of that name,
        /// isCreatedNew is false and nothing starts. The handle is closed at once, so this probe
        /// itself doesn't keep the name held. The program is looked up in the current working
        /// directory. Exceptions are logged and swallowed.
        /// </summary>
        public void StartJalriLixExe()
        {
            try
            {
                //lets first check if the UI is running, if yes then abort otherwise start it
                bool isCreatedNew = false;
                var uiMutex = new System.Threading.Mutex(true, "LogPresenterUI", out isCreatedNew);
                uiMutex.Close();
                if (!isCreatedNew)//exe already running
                    return;

                Logger.Instance.LogInfo($"Trying to start PresenterUI from the onboarding");
                string programName = "CalreTix.exe";
                string programPath = Path.Combine(Directory.GetCurrentDirectory(), programName);
                Process uiProgram = new Process();
                uiProgram.StartInfo.FileName = programPath;
                uiProgram.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }
        }

        //Listing all the IPC Handles used for Onboarding
        #region TaltaRel wrapping events
        #region IPC private methods
        private void BuildStates()
        {
            // Each state gets this instance, so it can call back into SetState, RaiseError and the
            // device lists.
            First = new FirstState(this);
            Splash = new SplashState(this);
            DevicePicker = new DevicePickerState(this);
            Introducing = new IntroducingState(this);
            Charge = new ChargeState(this);
            Charging = new ChargingState(this);
            Charged = new ChargedState(this);
            Pulsing = new PulsingState(this);
            PlugReceiver = new PlugReceiverState(this);
            Connect = new ConnectState(this);
            Connected = new ConnectedState(this);
            TurnOnBluetooth = new TurnOnBluetoothState(this);
            HoldButtons = new HoldButtonsState(this);
            StartTour = new StartTourState(this);
            NextSlide = new NextSlideState(this);
            PreviousSlide = new PreviousSlideState(this);
            Cursor = new CursorState(this);
            Link = new LinkState(this);
            PresentationStart = new PresentationStartState(this);
            Presentation = new PresentationState(this);
            GotBasics = new GotBasicsState(this);
        }

        /// <summary>
        /// StateExit runs on the old state and StateEntry on the new state on every call, even when
        /// they are the same object. StateChanged and the State property change fire only when the
        /// reference changes or forceNotify is set. So SetState(Charge) while Charge is current
        /// re-runs exit and entry without notifying. Null is accepted on both sides.
        /// </summary>
        public void SetState(OnboardingState value, DeviceArrivedEventArgs presenter = null, bool forceNotify = false)
        {
            var oldValue = _state;
            var newValue = value;

            string message = "State changed : ";
            if (oldValue != null)
                message += oldValue.GetType().Name + " -> ";
            if (newValue != null)
                message += newValue.GetType().Name;

            Logger.Instance.LogInfo(message);

            // Exit runs before _state changes, so the old state is still current while it cleans
            // up.
            if (oldValue != null)
                oldValue.StateExit();

            if (oldValue != newValue || forceNotify)
            {
                _state = value;

                if (StateChanged != null)
                {
                    StateChanged(oldValue, newValue);
                }

                RaisePropertyChanged("State");
            }

            // Entry runs after the notifications, so listeners already see the new State when
            // StateEntry starts.
            if (newValue != null)
                newValue.StateEntry(presenter);
        }

        private void SubscribeIPC()
        {
            _ipc.ReceiverArrived += _ipc_ReceiverArrived;
            _ipc.EmptyReceiverArrived += _ipc_EmptyReceiverArrived;
            _ipc.Ping += _ipc_Ping;
            _ipc.ReceiverDeparted += _ipc_ReceiverDeparted;
            _ipc.PresenterArrived += _ipc_PresenterArrived;
            _ipc.PresenterDeparted += _ipc_PresenterDeparted;
            _ipc.EnumerationStarted += _ipc_EnumerationStarted;
            _ipc.EnumerationFinished += _ipc_EnumerationFinished;
            _ipc.ConnectivityStatusChanged += _ipc_ConnectivityStatusChanged;
            _ipc.BatteryStatusStatusChanged += _ipc_BatteryStatusStatusChanged;
            _ipc.Feature += _ipc_Feature;
            // Reads the Bluetooth status once, so IsBLESupported and IsBLETurnedOn hold values
            // before any command runs.
            CheckBLEStatus();
        }
        /// <summary>
        /// Names the numeric control ids carried by feature notifications. Any other id casts to an
        /// unnamed value that matches no case in _ipc_Feature and is ignored.
        /// </summary>
        private enum ControlId
        {
            LeftClick = 80,
            Cursor = 216,
            RightArrow = 217,
            CustomHightlight = 218,
            LeftArrow = 219,
            FocusScreen = 220
        }

        /// <summary>
        /// Applies the same DeviceHelpers filter as other arrivals, but stores the receiver only in
        /// _emptyReceivers and doesn't notify the current state.
        /// </summary>
        private void _ipc_EmptyReceiverArrived(object sender, DeviceArrivedEventArgs receiver)
        {
            if (DeviceHelpers.IsGuruDeviceOrReceiver(receiver.DeviceId))
            {
                if (_emptyReceivers.ContainsKey(receiver.SlotNumber))
                {
                    Logger.Instance.LogDebug($"Device exists in the list so overwrite the details, device#:{receiver.DeviceId}->{receiver.DeviceName} slot#: {receiver.SlotNumber} unit#:{receiver.UnitId}");
                    _emptyReceivers[receiver.SlotNumber] = receiver;
                }
                else
                {
                    Logger.Instance.LogDebug($"Adding device to the list, device#:{receiver.DeviceId}->{receiver.DeviceName} slot#: {receiver.SlotNumber} unit#:{receiver.UnitId}");
                    _emptyReceivers.Add(receiver.SlotNumber, receiver);
                }
            }
        }

        private void _ipc_Ping(object sender, PingEventArgs e)
        {
            // Ping values other than 0 fall through the switch and have no effect.
            switch (e.Ping)
            {
                // Every ping reply with value 0 tries to launch the UI. The mutex check in
                // StartJalriLixExe stops a second instance.
                case 0:
                    this.IPCInstantiated = true;
                    this.StartJalriLixExe();
                    break;
            }
        }

        /// <summary>
        /// These four handlers only log the event and forward its args or slot number to the public
        /// arrival and departure methods.
        /// </summary>
        private void _ipc_ReceiverArrived(object sender, DeviceArrivedEventArgs receiver)
        {
            Logger.Instance.LogInfo($"_ipc_ReceiverArrived : {receiver.SlotNumber}, {receiver.ConnectivityType}, {receiver.ConnectivityStatus}");
            ReceiverArrived(receiver);
        }

        private void _ipc_ReceiverDeparted(object sender, DeviceDepartedEventArgs receiver)
        {
            Logger.Instance.LogInfo($"_ipc_ReceiverDeparted : {receiver.SlotNumber}, {receiver.ConnectivityType}");
            ReceiverDeparted(receiver.SlotNumber);
        }

        private void _ipc_PresenterArrived(object sender, DeviceArrivedEventArgs presenter)
        {
            Logger.Instance.LogInfo($"_ipc_PresenterArrived : {presenter.SlotNumber}, {presenter.ConnectivityType}, {presenter.ConnectivityStatus}");
            PresenterArrived(presenter);
        }

        private void _ipc_PresenterDeparted(object sender, DeviceDepartedEventArgs presenter)
        {
            Logger.Instance.LogInfo($"_ipc_PresenterDeparted : {presenter.SlotNumber}, {presenter.ConnectivityType}");
            PresenterDeparted(presenter.SlotNumber);

        }

        private void _ipc_EnumerationStarted(object sender, EventArgs e)
        {
            Logger.Instance.LogDebug("_ipc_EnumerationStarted");
        }

        /// <summary>
        /// Sets the first state only when none is set yet, so later enumerations don't reset the
        /// flow. Splash is chosen when App.beginTourSkipDevicePicker is true and App.forceFullPath
        /// is false; otherwise First.
        /// </summary>
        private void _ipc_EnumerationFinished(object sender, EventArgs e)
        {
            Logger.Instance.LogDebug("_ipc_EnumerationFinished");
            if (App.beginTourSkipDevicePicker == true && !App.forceFullPath)
            {
                if (_state == null)
                    SetState(Splash);
            }
            else
            {
                if (_state == null)
                    SetState(First);
            }
        }

        /// <summary>
        /// Finds the stored entry by slot and passes it to the state as a fresh arrival, as it is,
        /// without reading other fields of e. Unknown slots are ignored.
        /// </summary>
        private void _ipc_ConnectivityStatusChanged(object sender, ConnectivityStatusChangedEventArgs e)
        {
            var device = _devices.Values.FirstOrDefault(d => d.SlotNumber == e.SlotNumber);
            if (device != null)
            {
                Logger.Instance.LogInfo($"_ipc_ConnectivityStatusChanged : {device.SlotNumber}, {device.ConnectivityType}, {device.ConnectivityStatus}");
                State.PresenterArrived(device);
            }
        }

        /// <summary>
        /// Writes the new status and charge level into the stored entry in place, so Presenters
        /// sees them too, then re-notifies the state as an arrival. The log line shows the values
        /// from before the update.
        /// </summary>
        private void _ipc_BatteryStatusStatusChanged(object sender, BatteryStatusChangedEventArgs e)
        {
            var device = _devices.Values.FirstOrDefault(d => d.SlotNumber == e.SlotNumber);
            if (device != null)
            {
                Logger.Instance.LogInfo($"_ipc_BatteryStatusStatusChanged : {device.SlotNumber}, {device.ConnectivityType}, {device.ConnectivityStatus}, {device.BatteryStatus}, {device.ChargeLevel}");
                device.BatteryStatus = e.Status;
                device.ChargeLevel = e.ChargeLevel;
                State.PresenterArrived(device);
            }
        }

        /// <summary>
        /// Each key has a press id and a long-press id, and the end of either maps to ButtonRelease
        /// for the same button. Example: 217 with IsStart true gives ButtonPress(Next), 218 with
        /// IsStart true gives ButtonLongPress(Next), and either with IsStart false gives
        /// ButtonRelease(Next).
        /// </summary>
        private void _ipc_Feature(object sender, NotifyFeatureEventArgs e)
        {
            var controlId = (Onboarding.ControlId)e.ControlId;

            Logger.Instance.LogDebug($"_ipc_Feature : {controlId}, IsStart = {e.IsStart}");

            switch (controlId)
            {
                case Onboarding.ControlId.LeftClick:
                    if (e.IsStart)
                        State.ButtonPress(BosphorusButton.Cursor);
                    else
                        State.ButtonRelease(BosphorusButton.Cursor);
                    break;
                case Onboarding.ControlId.Cursor:
                    if (e.IsStart)
                        State.ButtonLongPress(BosphorusButton.Cursor);
                    else
                        State.ButtonRelease(BosphorusButton.Cursor);
                    break;
                case Onboarding.ControlId.RightArrow:
                    if (e.IsStart)
                        State.ButtonPress(BosphorusButton.Next);
                    else
                        State.ButtonRelease(BosphorusButton.Next);
                    break;
                case Onboarding.ControlId.CustomHightlight:
                    if (e.IsStart)
                        State.ButtonLongPress(BosphorusButton.Next);
                    else
                        State.ButtonRelease(BosphorusButton.Next);
                    break;
                case Onboarding.ControlId.LeftArrow:
                    if (e.IsStart)
                        State.ButtonPress(BosphorusButton.Back);
                    else
                        State.ButtonRelease(BosphorusButton.Back);
                    break;
                case Onboarding.ControlId.FocusScreen:
                    if (e.IsStart)
                        State.ButtonLongPress(BosphorusButton.Back);
                    else
                        State.ButtonRelease(BosphorusButton.Back);
                    break;
            }
        }
        #endregion


        /// <summary>
        /// Clears IPCInstantiated first, so only a new reply ends the loop. A background worker
        /// then sends ping 0 once a second until _ipc_Ping sees a 0 reply and sets the flag; with
        /// no reply the loop keeps running.
        /// </summary>
        public void CheckIPC()
        {
            this.IPCInstantiated = false;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, args) =>
            {
                while (!this.IPCInstantiated)
                {
                    Logger.Instance.LogDebug("_ipc_PING sent from Onboarding");
                    _ipc.SendPing(0);
                    System.Threading.Thread.Sleep(1000);
                }
                return;
            };
            worker.RunWorkerCompleted += (sender, args) =>
            {
                worker = null;
                return;
            };
            worker.RunWorkerAsync();
        }

        #endregion
        #endregion


        /// <summary>
        /// Only raises BringToFrontEvent; subscribers do the actual window work.
        /// </summary>
        public void BringToFront()
        {
            BringToFrontEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only raises StartSecondsCountdownEvent for subscribers to act on.
        /// </summary>
        public void StartSecondsCountdown()
        {
            StartSecondsCountdownEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads both values from BLEHelper at call time, and each assignment raises
        /// PropertyChanged whether or not the value changed.
        /// </summary>
        public void CheckBLEStatus()
        {
            Logger.Instance.LogDebug("Enter CheckBLEStatus()");
            this.IsBLESupported = BLEHelper.IsBLESupported();
            this.IsBLETurnedOn = BLEHelper.IsBLETurnedOn();
            Logger.Instance.LogDebug("Exit CheckBLEStatus()");
        }
    }
}
