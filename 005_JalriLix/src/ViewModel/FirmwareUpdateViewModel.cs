/*
 * Drives a firmware-update (DFU) window from events raised by an IPC communicator and decides, for
 * each device unit id, whether to offer an update, ask for a receiver or a charged battery, or
 * send a start command. Assigning IpcCommunicator subscribes the handlers, and Dispose later
 * removes them from that same instance. DfuCommandToIpc holds most of the decisions, using the
 * connection type, connection status and critical-battery flags cached from earlier events. Unit
 * ids that cannot be handled at once wait in a forced list and a prompted list. CloseWindow drains
 * them one id per call through ProcessDFUQueues, forced ids first. _unitIdPromptedToUpdate records
 * the unit currently offered to the user, and it is the id that Update Now acts on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using FenleRix;
using FenleRix.IPC.Types;
using FenleRix.Util;
using TaltaRel;
using JalriLix.Util;
using JalriLix.Views;

namespace JalriLix.ViewModel
{
    /// <summary>
    /// Serves as DataContext for both the firmware window and the low-battery notification, so
    /// their bindings read this instance's properties and invoke its commands.
    /// </summary>
    public class FirmwareUpdateViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Class variables
        /// </summary>
        FirmwareUpdateView _fwView;
        /// <summary>
        /// Created on first read of LowBatteryNotificationView, with this instance set as its
        /// DataContext.
        /// </summary>
        LowBatteryNotification _lowBatteryNotificationView;
        int _fwUpdateProgress;
        IMainViewModel _mainVm;
         FenleRix.IpcCommunicator _ipcCommunicator;
        public event EventHandler<EventArgs> Closed = delegate { };

        /// <summary>
        /// Unit ids of forced updates that arrived while the device was already in DFU mode.
        /// ProcessDFUQueues always takes from this list before the prompted list, and both places
        /// lock on the list itself.
        /// </summary>
        List<UInt32> _forceUpdateQueue = new List<UInt32>();
        /// <summary>
        /// Unit ids of non-forced updates that could not be offered when they arrived. Each id
        /// leaves this list either through ProcessDFUQueues or through the Remove in CloseWindow.
        /// </summary>
        List<UInt32> _promptUpdatesQueue = new List<UInt32>();

        /// <summary>
        /// Set by Remind Later and cleared by Update Now. It is also cleared when DfuCommandToIpc
        /// offers the update again after LowBatteryError or PlugInReceiver. While it is set,
        /// DfuCommandToIpc can show the offer again from those states.
        /// </summary>
        bool _remindLater;
        bool _firmwareUpdateReceived;
        /// <summary>
        /// Set to true by ResetDFUDependencyVariables and cleared only by SetDFUErrorState, so it
        /// starts true.
        /// </summary>
        bool _dfuComplete;
        bool _dfuErrorState;
        bool _fwUpToDate;
        /// <summary>
        /// Zero means no unit is currently offered. A non-zero value makes arriving updates queue
        /// behind it instead of being offered.
        /// </summary>
        UInt32 _unitIdPromptedToUpdate;
        String _uiVisualState;
        bool _updateNowRequested;
        bool _connectionStatus;
        String current_fw_version;
        String update_fw_version;




        /// <summary>
        /// Constructor
        /// </summary>
        public FirmwareUpdateViewModel()
        {
            // The reset leaves progress at 0, the visual state at None, DFU marked complete and
            // Update Now not clicked, which puts DfuCommandToIpc on its offer branch.
            this.ResetDFUDependencyVariables();
            this.FirmwareUpdateReceived = false;
        }

        /// <summary>
        /// Return true if _promptUpdatesQueue and _forceUpdateQueue are empty
        /// </summary>
        public bool AreDFUQueuesEmpty
        {
            get
            {
                Logger.Instance.LogDebug(String.Format("..... _promptUpdatesQueue.Count = {0} && _forceUpdateQueue.Count == {1} ", 
                    _promptUpdatesQueue.Count,
                    _forceUpdateQueue.Count));
                // Reads both counts without taking the locks used by the code that adds and
                // removes ids.
                return (_forceUpdateQueue.Count == 0) && (_promptUpdatesQueue.Count == 0);
            }
        }


        
        /// <Summary>
        /// Properties
        /// </Summary>
        public bool ConnectionStatus
        {
            get { return _connectionStatus; }
            set { _connectionStatus = value; }
        }

        public string CurrentFWVersion
        {
            get { return current_fw_version; }
            set { current_fw_version = value; }
        }

        public string UpdateFWVersion
        {
            get { return update_fw_version; }
            set { update_fw_version = value; }
        }

        public IMainViewModel MainVm
        {
            get { return _mainVm; }
            set { _mainVm = value; }
        }
       
        public FirmwareUpdateView FwView
        {
            get
            {
                // The view is created lazily here and bound to this instance, so after CloseWindow
                // sets it to null the next read opens a fresh window.
                if (null == _fwView)
                {
                    _fwView = new FirmwareUpdateView();
                    this.FwView.DataContext = this;
                }
                return _fwView;
            }
            set
            {
                 _fwView = value;
                 RaisePropertyChanged(() => FwView);               
            }
        }

        /// <summary>
        /// Creates the entire view and shows it, based on conditionals
        /// </summary>
        private void ShowFirmwareUpdateView()
        {
            // Nothing is shown while the onboarding process has a window.
            if(IsOnBoardingStarted())
            {
                return;
            }
            Logger.Instance.LogDebug(String.Format("ShowFirmwareUpdateView, InPresentationMode: {0}, FirmwareUpdateReceived {1}, ensure firmware is not already shown before {2}", 
                !PresentationDetector.Instance.IsInPresentationMode, 
                       this.FirmwareUpdateReceived,
                       !this.MainVm.FirmwareUpdateClose));
            // Shows the offer only when no presentation is running, the main view model has not
            // marked the window closed, and an update has been received.
            if (!PresentationDetector.Instance.IsInPresentationMode && !this.MainVm.FirmwareUpdateClose && this.FirmwareUpdateReceived == true)
            {
                ShowFWView(VisualStatesEnum.UpdateIsAvailable,
                    FirmwareUpdateStatesEnum.UpdateIsAvailable); 
            }
        }

        public LowBatteryNotification LowBatteryNotificationView
        {
            get
            {
                if (null == _lowBatteryNotificationView)
                {
                    _lowBatteryNotificationView = new LowBatteryNotification();
                    this._lowBatteryNotificationView.DataContext = this;
                }
                return _lowBatteryNotificationView;
            }
            set
            {
                _lowBatteryNotificationView = value;
                RaisePropertyChanged(() => LowBatteryNotificationView);
            }
        }

        public IpcCommunicator IpcCommunicator
        {
            get { return _ipcCommunicator; }
            set
            {
                _ipcCommunicator = value;
                // Dispose removes these same ten handlers from whatever instance is held when it
                // runs.
                _ipcCommunicator.DFUProgressChanged += IpcCommunicator_DFUProgressChanged;
                _ipcCommunicator.DFUStatus += IpcCommunicator_DFUStatus;
                _ipcCommunicator.ReceiverDeparted += IpcCommunicator_ReceiverDeparted;
                _ipcCommunicator.PresenterArrived += new EventHandler<TaltaRel.DeviceArrivedEventArgs>(IpcCommunicator_PresenterArrived);
                _ipcCommunicator.ConnectivityStatusChanged += IpcCommunicator_ConnectivityStatusChanged;
                _ipcCommunicator.BatteryStatusStatusChanged += IpcCommunicator_BatteryStatusStatusChanged;
                _ipcCommunicator.DFUArrived += IpcCommunicator_DFUArrived;
                _ipcCommunicator.DFUStarted += IpcCommunicator_DFUStarted;
                _ipcCommunicator.DFUUpToDate += IpcCommunicator_DFUUpToDate;
                _ipcCommunicator.DFUError += IpcCommunicator_DFUError;
            }
        }

        /// <summary>
        /// Holds the name of a FirmwareUpdateStatesEnum member that the view binds to.
        /// CurrentVisualState is the enum copy the logic reads, and it raises no change
        /// notification.
        /// </summary>
        public String UiVisualState
        {
            get { return _uiVisualState; }
            set
            {
                _uiVisualState = value;
                RaisePropertyChanged(() => UiVisualState);
            }
        }

        /// <summary>
        /// The decision state that DfuCommandToIpc, ClickUpdateNow and the DFU handlers read. It is
        /// set through ShowFWView or directly to Updating when a start command is sent.
        /// </summary>
        public VisualStatesEnum CurrentVisualState { get; set; }

        public bool IsUpdateNowClicked
        {
            get { return _updateNowRequested; }
            set { _updateNowRequested = value; }
        }

        /// <summary>
        /// Returns true when DFU mode receives an non zero error status code 
        /// </summary>
        public bool IsInDFUErrorState
        {
            get { return _dfuErrorState; }
            set { _dfuErrorState = value; }
        }

        /// <summary>
        /// Returns true when DFU is completed successfully 
        /// </summary>
        public bool IsDFUComplete
        {
            get { return _dfuComplete; }
            set { _dfuComplete = value; }
        }

        public bool FirmwareUpdateReceived
        {
            get { return _firmwareUpdateReceived; }
            set
            {
                _firmwareUpdateReceived = value;
                RaisePropertyChanged(() => FirmwareUpdateReceived);
            }
        }

        public int FwUpdateProgress
        {
            get { return _fwUpdateProgress; }
            set
            {
                _fwUpdateProgress = value;
                RaisePropertyChanged(() => FwUpdateProgress);
            }
        }

        public bool Firmware_UpToDate
        {
            get { return _fwUpToDate; }
            set
            {
                _fwUpToDate = value;
                RaisePropertyChanged(() => Firmware_UpToDate);
            }
        }
        
        public string NextState
        {
            get
            {
                string[] enumNames = Enum.GetNames(typeof(FirmwareUpdateStatesEnum));
                // Walks the enum names in order and wraps after the last one. With three names,
                // successive reads return indexes 0, 1, 2 and then 0 again. The index is static,
                // so every instance shares one position.
                collectionIndex = (enumNames.Length > (++collectionIndex)) ? collectionIndex : 0;
                return enumNames[collectionIndex];
            }
        }

        /// <summary>
        /// Starts at -1 so that the pre-increment in NextState makes the first read return index 0.
        /// </summary>
        private static int collectionIndex = -1;

        public ConnectionType ConnectionType
        {
            get;
            set;
        }

        public bool CriticalBattery
        {
            get;
            set;
        }

        public RelayCommand UpdateNow
        {
            get
            {
                // A new command object is built on each read. None of these commands except the
                // About-tab one supplies a can-execute check.
                return new RelayCommand(() =>
                {
                    this.ClickUpdateNow();
                });
            }
        }

        public RelayCommand Close
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.CloseWindow();
                });
            }
        }

        public RelayCommand ShowRemindLaterClose
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.ShowRemindLaterCloseWindow();
                });
            }
        }

        public RelayCommand AdvancedSettingsAboutTabCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Logger.Instance.LogDebug("AdvancedSettingsAboutTabCommand executing.");
                    MainVm.ShowAdvancedSettingsAboutTab();
                }, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// Event Handler
        /// </summary>
        void IpcCommunicator_PresenterArrived(object sender, TaltaRel.DeviceArrivedEventArgs e)
        {
            Logger.Instance.LogDebug(String.Format("FirmwareViewModel: IpcCommunicator_PresenterArrived with connectivity status '{0}' connectivity type '{1}' and charge level '{2}'", e.ConnectivityStatus, e.ConnectivityType, e.ChargeLevel));
            // Arrivals reported as disconnected change nothing here.
            if (e.ConnectivityStatus == true)
            {
                this.ConnectionType = e.ConnectivityType;
                this.ConnectionStatus = e.ConnectivityStatus;

                UpdateFirmwareInstructionsText(e.BatteryStatus);

                if (e.BatteryStatus == BatteryStatus.Charging)
                {
                    CriticalBattery = false;
                }
                else
                {
                    // Counts as critical only for a charge level from 1 to 5 inclusive. For
                    // example, 5 gives true, while 6 and 0 both give false. Charging overrides
                    // this and always gives false.
                    this.CriticalBattery = ((0 != e.ChargeLevel) && (e.ChargeLevel <= 5)) ? true : false;
                }

                // If the user was asked to plug in the receiver, the arriving unit is passed
                // straight back into the decision flow with PlugInReceiver as the previous state.
                if (this.CurrentVisualState == VisualStatesEnum.PlugInReceiver)
                {
                    this.DfuCommandToIpc(this.CurrentVisualState, e.UnitId);
                }
            }
            
        }

        private void IpcCommunicator_ConnectivityStatusChanged(object sender, ConnectivityStatusChangedEventArgs e)
        {
            this.ConnectionType = e.ConnectivityType;
            this.ConnectionStatus = e.Status;
        }

        void IpcCommunicator_ReceiverDeparted(object sender, DeviceDepartedEventArgs deviceDepartedEventArgs)
        {
            this.ConnectionStatus = deviceDepartedEventArgs.ConnectionStatus;
            this.ConnectionType = deviceDepartedEventArgs.ConnectivityType;
            // Progress resets on every departure. The window returns to PlugInReceiver only when
            // an update was received, the user clicked Update Now, and the DFU is either
            // incomplete or in error.
            this.FwUpdateProgress = 0;
            {
                if (FirmwareUpdateReceived == true)
                {
                    if (this.IsUpdateNowClicked == true)
                    {
                        if (this.IsDFUComplete == false || this.IsInDFUErrorState == true)
                        {
                            this.ShowFWView(VisualStatesEnum.PlugInReceiver,
                                    FirmwareUpdateStatesEnum.PlugInReceiver);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets CurrentVisualState before the bound string, so logic and view change together. Any
        /// exception is logged and swallowed, so the event handlers that call it keep running.
        /// </summary>
        private void ShowFWView(VisualStatesEnum currentVisualState, FirmwareUpdateStatesEnum uiVisualState)
        {
            try
            {
                if (null == this.FwView)
                {
                    Logger.Instance.LogInfo("FwView Show has been requested and FWView was null so reinitialising the FwView before showing it");
                    _fwView = new FirmwareUpdateView();
                    this.FwView.DataContext = this;
                }

                Logger.Instance.LogInfo(String.Format(".....  ShowFWView switching visual state  to {0} ", currentVisualState));
                this.CurrentVisualState = currentVisualState;
                this.UiVisualState = uiVisualState.ToString();
                // Making the window visible here also brings back a window hidden by Remind Later.
                FwView.Visibility = Visibility.Visible;

            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(String.Format("Exception while executing ShowFWView, message is {0} ", exception.Message));

            }
        }

        void IpcCommunicator_BatteryStatusStatusChanged(object sender, BatteryStatusChangedEventArgs e)
        {
            if (e.Status == BatteryStatus.Charging)
            {
                CriticalBattery = false;
            }
            else
            {
                // Uses the same 1-to-5 critical rule as PresenterArrived, so both events agree on
                // CriticalBattery.
                CriticalBattery = (0 != e.ChargeLevel) && (e.ChargeLevel <= 5) ? true : false;
            }
            UpdateFirmwareInstructionsText(e.Status);
        }

        /// <summary>
        /// Handles at most one unit per call. A forced id is started directly with force set to
        /// true. A prompted id goes through DfuCommandToIpc and may be shown as an offer or sent. A
        /// unit id of 0 serves as the empty marker, so an id of 0 in a list is never acted on.
        /// </summary>
        private void ProcessDFUQueues()
        {
            UInt32 unitId = 0;
            lock (_forceUpdateQueue)
            {
                Logger.Instance.LogDebug(String.Format("..... _forceUpdateQueue.Count = {0}",
                    _forceUpdateQueue.Count));
                if (_forceUpdateQueue.Count > 0)
                {
                    unitId = _forceUpdateQueue[0];
                    _forceUpdateQueue.RemoveAt(0);
                }
            }
            // A forced id found here means the prompted list is not examined until the next call.
            if (unitId != 0)
            {
                _ipcCommunicator.SendStartDfuUpdate(true, unitId);
            }
            else
            {
                lock (_promptUpdatesQueue)
                {
                    Logger.Instance.LogDebug(String.Format("..... _promptUpdatesQueue.Count = {0}",
                        _promptUpdatesQueue.Count));
                    if (_promptUpdatesQueue.Count > 0)
                    {
                        unitId = _promptUpdatesQueue[0];
                        _promptUpdatesQueue.RemoveAt(0);
                        // reset as we no longer have anything prompted
                        _unitIdPromptedToUpdate = 0;
                    }
                }
                if (unitId != 0)
                {
                    // The current visual state is passed as the previous state, so the branch
                    // DfuCommandToIpc takes depends on what the window last showed.
                    DfuCommandToIpc(CurrentVisualState, unitId);
                }
            }
        }

        void IpcCommunicator_DFUStatus(object sender, DFUStatusArgs e)
        {
            // Status code 0 follows the failure path and 1 follows the success path. Any other
            // code is ignored and leaves all state unchanged.
            switch (e.StatusCode)
            {
                case 0:
                    Logger.Instance.LogInfo("..... In DFUStatus mode with error StatusCode ");
                    SetDFUErrorState();
                    // Invoke runs the bound property change on the UI dispatcher thread and blocks
                    // until it finishes.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        UiVisualState = FirmwareUpdateStatesEnum.UpdateError.ToString();
                    });
                    UIToAnalyticsMethods.SendDFUCompletion_Event(
                        "failed",
                        MainVm.ActiveDeviceId,
                        MainVm.ActiveDeviceUnitId);                   
                    break;
                case 1:
                    Logger.Instance.LogInfo("..... In DFUStatus mode with success StatusCode ");
                    ResetDFUDependencyVariables();
                    // After the reset, the update stays flagged as received while either list
                    // still holds ids or a unit is still being offered.
                    FirmwareUpdateReceived = !AreDFUQueuesEmpty || _unitIdPromptedToUpdate != 0;
                    Application.Current.Dispatcher.Invoke(() =>
                     {
                         UiVisualState = FirmwareUpdateStatesEnum.SpotlightUpdated.ToString();
                     });

                    // Leaving DFU mode means later forced updates are started directly instead of
                    // being queued.
                    MainVm.IsDeviceInDFUMode = false;

                    UIToAnalyticsMethods.SendDFUCompletion_Event(
                        "ok",
                        MainVm.ActiveDeviceId,
                        MainVm.ActiveDeviceUnitId);
                    break;
                default:
                    break;
            }
        }

        private void ResetDFUDependencyVariables()
        {
            Logger.Instance.LogInfo("..... ResetDFUDependencyVariables()");
            this.FwUpdateProgress = 0;
            this.CurrentVisualState = VisualStatesEnum.None;
            // Marking the DFU complete here is what later stops ReceiverDeparted from reopening
            // the window.
            this.IsDFUComplete = true;
            this.IsUpdateNowClicked = false;
        }

        void IpcCommunicator_DFUProgressChanged(object sender, DFUProgressChangedArgs e)
        {
            // The Bluetooth variants are checked before the battery, so a Bluetooth link shows
            // PlugInReceiver even when the battery is critical. Progress is stored only in the
            // final branch.
            if (this.ConnectionType == ConnectionType.Bluetooth || this.ConnectionType == ConnectionType.BluetoothLowEnergy || this.ConnectionType == ConnectionType.BluetoothNoUpgrade)
            {
                Logger.Instance.LogDebug("DFUProgressChanged: Connection type changed to BLE while updating.");
                this.ShowFWView(VisualStatesEnum.PlugInReceiver,
                        FirmwareUpdateStatesEnum.PlugInReceiver);
            }
            else if (this.CriticalBattery == true)
            {
                Logger.Instance.LogDebug("DFUProgressChanged: Battery is critical while the dfu is getting updated");
                this.ShowFWView(VisualStatesEnum.LowBatteryError,
                        FirmwareUpdateStatesEnum.LowBatteryError);
            }
            else
            {
                Logger.Instance.LogDebug(String.Format("DFUProgressChanged: Progress updated to {0}", e.progressLevel));
                this.FwUpdateProgress = e.progressLevel;
                this.ShowFWView(VisualStatesEnum.Updating,
                        FirmwareUpdateStatesEnum.Updating);
            }

        }

        //Handling DFU event which comes from Manager.
        void IpcCommunicator_DFUArrived(object sender, DFUArrivedArgs e)
        {
            Logger.Instance.LogDebug("FirmwareViewModel: Enter DFUArrived()");
            // The flag is stored before the early return, so a report with no update clears it.
            this.FirmwareUpdateReceived = e.IsAvailable;

            //If there is no Firmware update, we can return and there is no point in moving ahead.
            if (false == e.IsAvailable || ("" == e.Update_Version))
            {
                // The early return also covers an available update whose version string is empty.
                Logger.Instance.LogDebug(String.Format("FirmwareViewModel: Firmware_Up_To_Date:{0} Software_Up_To_Date:{1}", !e.IsAvailable, MainVm.Software_UpToDate));
                return;
            }

            CurrentFWVersion = e.Current_Version;
            UpdateFWVersion = e.Update_Version;
            Logger.Instance.LogInfo(String.Format("..... FirmwareViewModel: DFUArrived UnitId = {0}, upd ver = {1} visual state = {2} ",
                e.UnitId,
                e.Update_Version,
                this.CurrentVisualState));

            // force update
            if (e.IsForceUpdate)
            {
                Logger.Instance.LogDebug("FirmwareViewModel: DFUArrived with isForce parameter as True");
                // While a DFU is already running, forced updates wait in the forced list.
                // Otherwise they start immediately and skip the prompt entirely.
                if (MainVm.IsDeviceInDFUMode)
                {
                    lock (_forceUpdateQueue)
                    {
                        _forceUpdateQueue.Add(e.UnitId);
                    }
                }
                else
                {
                    _ipcCommunicator.SendStartDfuUpdate(true, e.UnitId);
                    return;
                }
            }
            else if (this.CurrentVisualState.Equals(VisualStatesEnum.None))
            {
                Logger.Instance.LogInfo(String.Format("IpcCommunicator_DFUArrived(): IsTrayIconVisible is set to:{0}", MainVm.IsTrayIconVisible));
                // A non-forced update is offered only when no visual state is active and auto
                // update or an expected update report allows it. In hidden mode the tray icon must
                // also be visible.
                if (MainVm.AdvancedVm.SoftwareAutoUpdate || MainVm.IsUpdateReportExpected == true)
                {
                    // When this tray-icon condition fails, the update is dropped without being
                    // queued.
                    if (!this.MainVm.IsHiddenMode || (this.MainVm.IsHiddenMode == true && this.MainVm.IsTrayIconVisible == true))
                    {
                        // The reset sets the state to None, so DfuCommandToIpc takes its offer
                        // branch unless onboarding or a presentation blocks it.
                        this.ResetDFUDependencyVariables();

                        // if _unitIdPromptedToUpdate is set that means that 
                        // another device is being updated hence we need to queue
                        // the request
                        if (0 == _unitIdPromptedToUpdate)
                        {
                            // False comes back when onboarding or a presentation blocked the
                            // offer, when no branch matched, or when an exception occurred. In
                            // each case the unit waits in the prompted list.
                            if (false == DfuCommandToIpc(VisualStatesEnum.None, e.UnitId))
                            {
                                lock (_promptUpdatesQueue)
                                {
                                    _promptUpdatesQueue.Add(e.UnitId);
                                    Logger.Instance.LogDebug(String.Format("..... IpcCommunicator_DFUArrived adding unitId {0} for later",
                                        e.UnitId));
                                }
                            }
                        }
                        else
                        {
                            lock (_promptUpdatesQueue)
                            {
                                _promptUpdatesQueue.Add(e.UnitId);
                                Logger.Instance.LogDebug(String.Format("..... IpcCommunicator_DFUArrived adding unitId {0} for later *",
                                    e.UnitId));
                            }
                        }
                    }
                }
                else
                {
                    Logger.Instance.LogDebug(String.Format("FirmwareViewModel: Ignoring DFU arrived since the auto update flag is turned off and user didn't go the the About tab"));
                    return;
                }
            }
            else
            {
                // Another visual state is active, so the unit waits until CloseWindow drains the
                // lists.
                lock (_promptUpdatesQueue)
                {
                    _promptUpdatesQueue.Add(e.UnitId);
                    Logger.Instance.LogDebug(String.Format("..... IpcCommunicator_DFUArrived adding unitId {0} for later **",
                                        e.UnitId));
                }
            }
        }

        void IpcCommunicator_DFUUpToDate(object sender, EventArgs e)
        {
            Logger.Instance.LogDebug("FirmwareViewModel: Enter DFUUpToDate() Show the Updated screen as the firmware is up to date.");
            // Clearing DFU mode here means the next forced update is sent directly.
            MainVm.IsDeviceInDFUMode = false;
            this.ShowFWView(VisualStatesEnum.SpotlightUpdated,
                        FirmwareUpdateStatesEnum.SpotlightUpdated);
            Logger.Instance.LogDebug("FirmwareViewModel: Exit DFUUpToDate()");
        }

        void IpcCommunicator_DFUStarted(object sender, EventArgs e)
        {
            Logger.Instance.LogDebug("FirmwareViewModel: Enter DFUStarted() Show the UpdatingScreen as DFU started at manager level");
            // Setting DFU mode makes forced updates that arrive during this run go into the forced
            // list.
            MainVm.IsDeviceInDFUMode = true;
            this.ShowFWView(VisualStatesEnum.Updating,
                        FirmwareUpdateStatesEnum.Updating);
            Logger.Instance.LogDebug("FirmwareViewModel: Exit DFUStarted()");
        }

        void IpcCommunicator_DFUError(object sender, DFUErrorArgs e)
        {
            // Only sets the error flags and does not change the view. ReceiverDeparted reads these
            // flags later.
            this.SetDFUErrorState();
        }

        private void SetDFUErrorState()
        {
            this.IsInDFUErrorState = true;
            this.IsDFUComplete = false;
        }

        private void ClickUpdateNow()
        {
            Logger.Instance.LogDebug("FirmwareViewModel: Enter ClickUpdateNow()");
            if (this.CurrentVisualState.Equals(VisualStatesEnum.UpdateIsAvailable))
            {if (this.ConnectionType != ConnectionType.Bluetooth || this.ConnectionType != ConnectionType.BluetoothLowEnergy || this.ConnectionType != ConnectionType.BluetoothNoUpgrade)
                {
                    Logger.Instance.LogDebug(String.Format("FirmwareViewModel: ClickUpdateNow() - user clicked updated now and"));
                    this._remindLater = false;

                    this.IsUpdateNowClicked = true;
                }
            }
            // On the usual path the state is UpdateIsAvailable and Update Now is marked clicked,
            // so DfuCommandToIpc skips its offer branch. It then shows PlugInReceiver if
            // disconnected, LowBatteryError if the battery is critical, PlugInReceiver on
            // Bluetooth, or starts the update on a Unifying receiver.
            if (_unitIdPromptedToUpdate != 0)
            {
                this.DfuCommandToIpc(this.CurrentVisualState, _unitIdPromptedToUpdate);
            }
            else
            {
                Logger.Instance.LogDebug("ClickUpdateNow(): !!!!!!!!!!!!!!!!!!!!!!!!!! _unitIdPromptedToUpdate is not set");
            }
            // Cleared whatever the outcome, so a second click does nothing until another unit is
            // offered.
            _unitIdPromptedToUpdate = 0;
        }

        private bool IsOnBoardingStarted()
        {
            IntPtr onboardingWindow = IntPtr.Zero;

            // Compares process names case-insensitively and stops at the first match. It reports
            // onboarding only if that process has a non-zero main window handle.
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName.ToLower().Contains("CalreTixOnboarding".ToLower()))
                {
                    onboardingWindow = p.MainWindowHandle;
                    break;
                }
            }
            Logger.Instance.LogDebug(String.Format("OnBoarding process detected: {0}", (onboardingWindow != IntPtr.Zero)));
            return (onboardingWindow != IntPtr.Zero);
        }

        public bool IsDFUUpdatePrompted
        {
            get { return (_unitIdPromptedToUpdate != 0); }
        }

        /// <summary>
        /// Returns true when it showed a view or sent a start command. It returns false when it is
        /// blocked, when no branch matches, or when an exception is logged.
        /// </summary>
        public bool DfuCommandToIpc(VisualStatesEnum previousState, UInt32 unitId)
        {
            try
            {
                Logger.Instance.LogDebug(String.Format("FirmwareViewModel: Enter DfuCommandToIpc({0}, {1})", previousState, unitId));

                if (this.IsOnBoardingStarted() ||
                    PresentationDetector.Instance.IsInPresentationMode)
                {
                    return false;
                }

                // Takes the offer branch when no state is active, when Remind Later was used and
                // the previous state was an offer, low battery or plug-in screen, or when an offer
                // is showing and Update Now was not clicked.
                if (this.CurrentVisualState.Equals(VisualStatesEnum.None) ||
                    (_remindLater && previousState.Equals(VisualStatesEnum.UpdateIsAvailable)) ||
                    (_remindLater && (previousState.Equals(VisualStatesEnum.LowBatteryError) || previousState.Equals(VisualStatesEnum.PlugInReceiver))) ||
                    (!this.IsUpdateNowClicked && previousState.Equals(VisualStatesEnum.UpdateIsAvailable)))
                {
                    if (_remindLater)
                    {
                        // Remind Later is cleared only on a return from LowBatteryError or
                        // PlugInReceiver, so a plain re-offer keeps it set.
                        if (previousState.Equals(VisualStatesEnum.LowBatteryError) || previousState.Equals(VisualStatesEnum.PlugInReceiver))
                        {
                            _remindLater = false;
                            this.IsUpdateNowClicked = false;
                        }
                    }
                    Logger.Instance.LogDebug("DFUCommandToIpc: UpdateIsAvailable visual state is set");

                    // remember unitId that we are about to update so that 
                    // when Update Now is pressed we know what to update
                    _unitIdPromptedToUpdate = unitId;

                    this.ShowFWView(VisualStatesEnum.UpdateIsAvailable,
                       FirmwareUpdateStatesEnum.UpdateIsAvailable);
                }
                else if (this.ConnectionStatus == false && previousState.Equals(VisualStatesEnum.UpdateIsAvailable))
                {
                    Logger.Instance.LogDebug("DFUCommandToIpc: No presenters are connected hence asking user to plug in receiver");
                    this.ShowFWView(VisualStatesEnum.PlugInReceiver, FirmwareUpdateStatesEnum.PlugInReceiver);
                }
                else if ((CriticalBattery == true) &&
                    (previousState.Equals(VisualStatesEnum.UpdateIsAvailable) || previousState.Equals(VisualStatesEnum.LowBatteryError)))
                {
                    Logger.Instance.LogDebug("DFUCommandToIpc: LowBatteryError visual state is set");
                    this.ShowFWView(VisualStatesEnum.LowBatteryError, FirmwareUpdateStatesEnum.LowBatteryError);
                }
                else if ((this.ConnectionType == ConnectionType.Bluetooth ||
                    this.ConnectionType == ConnectionType.BluetoothLowEnergy ||
                    this.ConnectionType == ConnectionType.BluetoothNoUpgrade) &&
                    (previousState.Equals(VisualStatesEnum.UpdateIsAvailable) ||
                        previousState.Equals(VisualStatesEnum.LowBatteryError)))
                {
                    Logger.Instance.LogDebug("DFUCommandToIpc: PlugInReceiver visual state is set");
                    this.ShowFWView(VisualStatesEnum.PlugInReceiver, FirmwareUpdateStatesEnum.PlugInReceiver);
                }
                else if (this.ConnectionType == ConnectionType.UnifyingReceiver && !previousState.Equals(VisualStatesEnum.None))
                {
                    this.CurrentVisualState = VisualStatesEnum.Updating;
                    Logger.Instance.LogDebug("DFUCommandToIpc: Updating visual state is set");
                    UpdateFirmwareInstructionsText(MainVm.IpcBatteryStatus);
                    UIToAnalyticsMethods.SendDFUStart_Event(CurrentFWVersion, UpdateFWVersion, MainVm.ActiveDeviceId, MainVm.ActiveDeviceUnitId);
                    IpcCommunicator.SendStartDfuUpdate(false, unitId);
                }
                else
                {
                    // Reached for example on a Unifying receiver when the previous state is None
                    // but the current state is not None.
                    return false;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogError(String.Format("Exception while executing DfuCommandToIpc, message is {0} ", exception.Message));
                Logger.Instance.LogException(exception);
                return false;
            }
            Logger.Instance.LogDebug(String.Format("FirmwareViewModel: Exit DfuCommandToIpc({0})", previousState));
            return true;
        }

        public void UpdateFirmwareInstructionsText(BatteryStatus batteryStatus)
        {
            // UsbUnit selects the plug-in text, while Charging, Discharging and AlternatingCurrent
            // select the unplug text. Any other status leaves the text as it was. Reading FwView
            // here creates the window if none exists.
            if (batteryStatus == BatteryStatus.UsbUnit)
            {
                FwView.UpdatingItem.InstructionText = Properties.Resources.Firmware_Instruction_Updating_Plug;
            }
            else
            {
                if (batteryStatus == BatteryStatus.Charging
                    || batteryStatus == BatteryStatus.Discharging
                    || batteryStatus == BatteryStatus.AlternatingCurrent)
                {
                    FwView.UpdatingItem.InstructionText = Properties.Resources.Firmware_Instruction_Updating_Unplug;
                }
            }
        }

        public void CloseWindow()
        {
            Logger.Instance.LogInfo("FirmwareViewModel: CloseWindow has been requested on FWView hence it is closing and marking FWView as null");
            // Subscribers receive null as the event arguments.
            EventHandler<EventArgs> closedHandler = Closed;
            if (closedHandler != null)
            {
                closedHandler(this, null);
            }
            // The window is closed before the reference is cleared, so the next FwView read builds
            // a new one.
            FwView.Close();
            this.MainVm.FirmwareUpdateClose = true;
            FwView = null; ;
            // Removes the first matching id from the prompted list so the closed offer is not
            // shown again, then clears the offered unit so the next queued id can be offered.
            _promptUpdatesQueue.Remove(_unitIdPromptedToUpdate);
            _unitIdPromptedToUpdate = 0;
            // process other DFU requests
            ProcessDFUQueues();
        }

        public void ShowRemindLaterCloseWindow()
        {
            Logger.Instance.LogInfo("FirmwareViewModel: RemindLater is clicked hence hiding the FWView until it is requested");
            // Hides rather than closes the window, so a later ShowFWView reuses it.
            FwView.Visibility = Visibility.Hidden;
            _remindLater = true;
            _unitIdPromptedToUpdate = 0;
            this.MainVm.FirmwareUpdateClose = true;
            this.MainVm.IsDeviceInDFUMode = false;
            // An offer or error screen is reset to None so the next arrival is offered again. If
            // the state is already None with the DFU complete, the main popup is shown instead.
            if (this.CurrentVisualState.Equals(VisualStatesEnum.UpdateIsAvailable) || this.CurrentVisualState.Equals(VisualStatesEnum.UpdateError))
            {
                ResetDFUDependencyVariables();
            }
            else if (this.CurrentVisualState.Equals(VisualStatesEnum.None) && IsDFUComplete == true)
            {
                this.MainVm.MainWindowRef.ShowMainPopup();
            }
        }

        public void Dispose()
        {
            // Removes the same ten handlers that the IpcCommunicator setter added. It requires
            // that setter to have run at least once.
            _ipcCommunicator.DFUProgressChanged -= IpcCommunicator_DFUProgressChanged;
            _ipcCommunicator.DFUStatus -= IpcCommunicator_DFUStatus;
            _ipcCommunicator.ReceiverDeparted -= IpcCommunicator_ReceiverDeparted;
            _ipcCommunicator.PresenterArrived -= new EventHandler<TaltaRel.DeviceArrivedEventArgs>(IpcCommunicator_PresenterArrived);
            _ipcCommunicator.ConnectivityStatusChanged -= IpcCommunicator_ConnectivityStatusChanged;
            _ipcCommunicator.BatteryStatusStatusChanged -= IpcCommunicator_BatteryStatusStatusChanged;
            _ipcCommunicator.DFUArrived -= IpcCommunicator_DFUArrived;
            _ipcCommunicator.DFUStarted -= IpcCommunicator_DFUStarted;
            _ipcCommunicator.DFUUpToDate -= IpcCommunicator_DFUUpToDate;
            _ipcCommunicator.DFUError -= IpcCommunicator_DFUError;
        }
    }
}
