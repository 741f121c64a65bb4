/*
 * Links the user interface to the separate manager process. The constructor picks a pipe name,
 * launches the manager through TaihoCore and opens a named-pipe server that is handed this
 * instance. Outgoing requests go through the Send, Start, Close and Enumerate methods, each
 * forwarding to a matching PostToMgr call. The Notify methods filter or wrap incoming data and
 * raise the matching event. Dispose releases the mutex if it is held and stops the pipe server if
 * it started.
 */
using System;
using System.Threading;
using System.Windows.Input;
using FenleRix.IPC;
using FenleRix.IPC.Types;
using FenleRix.Util;
using Calbelia;
using Utils;

namespace FenleRix
{
    public class IpcCommunicator : IDisposable
    {
        private static IntPtr _hookID = IntPtr.Zero;

        /// <summary>
        /// The Notify methods check an event for subscribers before raising it, so a notification
        /// that arrives with no handler attached is dropped.
        /// </summary>
        public event EventHandler EnumerationStarted;
        public event EventHandler EnumerationFinished;
        public event EventHandler<TaltaRel.DeviceArrivedEventArgs> ReceiverArrived;
        public event EventHandler<TaltaRel.DeviceArrivedEventArgs> EmptyReceiverArrived;
        public event EventHandler<TaltaRel.DeviceDepartedEventArgs> ReceiverDeparted;

        public event EventHandler<TaltaRel.DeviceArrivedEventArgs> PresenterArrived;
        public event EventHandler<TaltaRel.DeviceDepartedEventArgs> PresenterDeparted;

        public event EventHandler<TaltaRel.ConnectivityStatusChangedEventArgs> ConnectivityStatusChanged;

        public event EventHandler<TaltaRel.BatteryStatusChangedEventArgs> BatteryStatusStatusChanged;
        public event EventHandler<TaltaRel.BatteryStatusChangedEventArgs> BatteryStatusStatusCriticalChanged;

        public event EventHandler<TaltaRel.NotifyFeatureEventArgs> Feature;
        public event EventHandler<TaltaRel.NotifyCursorEventArgs> Cursor;
        public event EventHandler<TaltaRel.NotifyAnalyticEventArgs> AnalyticsFeature;

        public event EventHandler<TaltaRel.PingEventArgs> Ping;

        public event EventHandler<TaltaRel.FullUpdateArrivedEventArgs> FullUpdateArrived;
        public event EventHandler FWUpdateCheckIsDone;

        public event EventHandler<TaltaRel.DFUArrivedArgs> DFUArrived;
        public event EventHandler DFUStarted;
        public event EventHandler DFUUpToDate;
        public event EventHandler SoftwareUpToDate;
        public event EventHandler<TaltaRel.DFUProgressChangedArgs> DFUProgressChanged;
        public event EventHandler<TaltaRel.DFUStatusArgs> DFUStatus;
        public event EventHandler<TaltaRel.DFUErrorArgs> DFUError;

        public event EventHandler<TaltaRel.BluetoothRadioStatusEventArgs> BluetoothRadioStatus;

        public event EventHandler<TaltaRel.ReceiverLockErrorEventArgs> OpenLockError;

        public event EventHandler<TaltaRel.FirmwareVersionChangedEventArgs> FirmwareInfoReceived;
        public event EventHandler<TaltaRel.SoftwareUpdateResultsEventArgs> SoftwareUpdateReceived;

        public event EventHandler<TaltaRel.ReceiverLockErrorEventArgs> Unpair;

        public event EventHandler<TaltaRel.ReceiverLockErrorEventArgs> OpenLockOpen;
        public event EventHandler<TaltaRel.ReceiverLockErrorEventArgs> OpenLockClosed;

        public event EventHandler ShowUI;
        public event EventHandler StartPresentationInvoked;
        public event EventHandler BackToPresentationInvoked;

        private const string MUTEX_NAME = "PresenterIPC";
        private System.Threading.Mutex _appMutex;
        /// <summary>
        /// Dispose releases _appMutex only when this flag is true, and ReleaseMutex throws if the
        /// calling thread doesn't own the mutex, so the flag must be true only while ownership is
        /// held.
        /// </summary>
        private bool _hasMutex;
        /// <summary>
        /// Set before the pipe server is created and cleared if creation throws, so Dispose only
        /// stops a server that started.
        /// </summary>
        private bool _isPipeServiceActive;

        /// <summary>
        /// Appends the process's session id to a constant name, so each logon session gets its own
        /// pipe; in session 1 the name ends in -1}. The onboarding name below follows the same
        /// pattern with a different prefix.
        /// </summary>
        private static String PipeName = "PresenterIPC{" + "53634aa4-90bd-9cf0-aabf-d1a70699abed" + "-" + System.Diagnostics.Process.GetCurrentProcess().SessionId + "}";
        private static String PipeNameOnboarding = "OnboardingIPC{" + "53634aa4-90bd-9cf0-aabf-d1a70699abed" + "-" + System.Diagnostics.Process.GetCurrentProcess().SessionId + "}";
        /// <summary>
        /// This is static and shared by all instances, so the last constructor to run sets it, and
        /// StopPipeService stops whichever pipe it names.
        /// </summary>
        public static String ActivePipe { set; get; }

        public IpcCommunicator(bool isOnboarding = false)
        {
            // Onboarding instances use the onboarding pipe, and all others use the presenter pipe.
            ActivePipe = (!isOnboarding) ? IpcCommunicator.PipeName : IpcCommunicator.PipeNameOnboarding;
            // The manager is launched before the pipe server starts, and the bool it returns is
            // not checked here.
            TaihoCore.StartTaihoCore();
            StartPipeService(isOnboarding);
        }

        public void Dispose()
        {
            Logger.Instance.LogInfo("App_Exit() called, releasing mutex");
            // ReleaseMutex throws when this thread doesn't own the mutex, which is why both the
            // flag and the null check come first.
            if (_hasMutex && _appMutex != null)
            {
                _appMutex.ReleaseMutex();
            }
            // Skips stopping when StartPipeService failed and cleared the flag.
            if (_isPipeServiceActive)
            {
                StopPipeService();
            }
        }

        private void StartPipeService(bool isOnboarding)
        {
            try
            {
                // Set first so the catch can reset it when CreatePipeServer throws; the exception
                // is logged and not rethrown.
                _isPipeServiceActive = true;
                NamedPipeMgrToUiService.CreatePipeServer(IpcCommunicator.ActivePipe, this);
            }
            catch (Exception e)
            {
                Logger.Instance.LogError(String.Format("IpcCommunicator StartPipeService() exception: {0}", e.Message));
                _isPipeServiceActive = false;
            }
        }

        /// <summary>
        /// Because it is static, it stops the pipe named by ActivePipe without needing an instance.
        /// </summary>
        public static void StopPipeService()
        {
            NamedPipeMgrToUiService.StopPipeServer(ActivePipe);
        }

        /// <summary>
        /// This method and the Send methods below pass their arguments straight to the matching
        /// PostToMgr call and add no checks of their own.
        /// </summary>
        public void UpdateSettings(uint deviceId, ushort featureId, ushort hint, uint unitId)
        {
            PostToMgr.SendFeatureSettingsChange(deviceId, featureId, hint, unitId);
        }

        public void SendLDeviceManagerUpdateCheck()
        {
            PostToMgr.SendLDeviceManagerUpdateCheck();
        }

        public void SendFullSoftwareUpdateCheck()
        {
            PostToMgr.SendFullSoftwareUpdateCheck();
        }

        public void SendKeepAlive(bool intensity, uint unitId)
        {
            PostToMgr.SendKeepAlive(intensity, unitId);
        }

        public void SendPing(int ping)
        {
            PostToMgr.SendPing(ping);
        }

        public void SendStartDfuUpdate(bool bootloader, uint unitId)
        {
            PostToMgr.SendStartDfuUpdate(bootloader, unitId);
        }

        /// <summary>
        /// The bounds are taken in the order left, right, top, bottom and passed to PostToMgr in
        /// that same order.
        /// </summary>
        public void SendPresentationStarted(string monitor, int left, int right, int top, int bottom)
        {
            PostToMgr.SendPresentationStarted(monitor, left, right, top, bottom);
        }

        public void SendPresentationOver()
        {
            PostToMgr.SendPresentationOver();
        }

        public void SendPresentationScreenChanged(string monitor, int left, int right, int top, int bottom)
        {
            PostToMgr.SendPresentationScreenChanged(monitor, left, right, top, bottom);
        }

        /// <summary>
        /// Unlike the other senders it is static, so it can be called without an instance.
        /// </summary>
        public static void SendHapticFeedback(uint intensity, uint unitId)
        {
            PostToMgr.SendHapticFeedback(intensity, unitId);
        }

        /// <summary>
        /// The slotNumber argument is not used; an empty string is always sent.
        /// </summary>
        public void StartPairing(String slotNumber)
        {
            PostToMgr.SendReceiverOpenLock("");
        }

        public void StartUnpair(String activeReceiverSlotNumber)
        {
            // Send unpair signal along with the active receiver slot number
            PostToMgr.SendReceiverUnpair(activeReceiverSlotNumber);
        }

        public void CloseLock(String slotNumber)
        {
            PostToMgr.SendReceiverCloseLock(slotNumber);
        }

        public void EnumerateDevices()
        {
            PostToMgr.SendEnumerateDevices();
        }

        /// <summary>
        /// A receiver raises ReceiverArrived only when its id is one of the two receiver ids in
        /// DeviceHelpers; any other receiver is dropped without an event. A presenter raises
        /// PresenterArrived and then asks the manager for its firmware version, passing its device,
        /// unit, parent receiver and slot.
        /// </summary>
        public void NotifyDeviceArrived(TaltaRel.DeviceArrivedEventArgs arrArgs)
        {
            Logger.Instance.LogDebug(string.Format("NotifyDeviceArrived: With Connectivity Type: {0}, Connectivity Status: {1}, BatteryStatus: {2}, ChargeLevel: {3} for Device with Slot# {4}",
                arrArgs.ConnectivityType, arrArgs.ConnectivityStatus, arrArgs.BatteryStatus, arrArgs.ChargeLevel, arrArgs.SlotNumber));
            if ((arrArgs != null) && (arrArgs.DeviceType == DeviceType.Receiver))
            {
                if (arrArgs.DeviceId == DeviceHelpers.SpotlightReceiverId || arrArgs.DeviceId == DeviceHelpers.BaffinReceiverId)
                {
                    if (ReceiverArrived != null)
                        ReceiverArrived(null, arrArgs);
                }
            }
            if ((arrArgs != null) && (arrArgs.DeviceType == DeviceType.Presenter) && (PresenterArrived != null))
            {
                PresenterArrived(null, arrArgs);
                // This query sits inside the subscriber check, so no firmware query is sent while
                // PresenterArrived has no handler.
                PostToMgr.SendDeviceFirmwareVersionQuery(arrArgs.DeviceId, arrArgs.UnitId, arrArgs.ParentReceiverId, arrArgs.SlotNumber);
            }
        }

        /// <summary>
        /// Only receivers with one of the two known ids reach EmptyReceiverArrived; presenters and
        /// other device types are ignored here.
        /// </summary>
        public void NotifyEmptyDeviceArrived(TaltaRel.DeviceArrivedEventArgs arrArgs)
        {
            Logger.Instance.LogDebug(string.Format("NotifyEmptyDeviceArrived: With Connectivity Type: {0}, Connectivity Status: {1}, BatteryStatus: {2}, ChargeLevel: {3} for Device with Slot# {4}",
                arrArgs.ConnectivityType, arrArgs.ConnectivityStatus, arrArgs.BatteryStatus, arrArgs.ChargeLevel, arrArgs.SlotNumber));
            if ((arrArgs != null) && (arrArgs.DeviceType == DeviceType.Receiver))
            {
                if (arrArgs.DeviceId == DeviceHelpers.SpotlightReceiverId || arrArgs.DeviceId == DeviceHelpers.BaffinReceiverId)
                {
                    if (EmptyReceiverArrived != null)
                        EmptyReceiverArrived(null, arrArgs);
                }
            }
        }

        /// <summary>
        /// Uses the same filter as arrival: only the two known receiver ids raise ReceiverDeparted,
        /// while any presenter raises PresenterDeparted.
        /// </summary>
        public void NotifyDeviceDeparted(TaltaRel.DeviceDepartedEventArgs depArgs)
        {
            if ((depArgs != null) && (depArgs.DeviceType == DeviceType.Receiver))
            {
                if (depArgs.DeviceId == DeviceHelpers.SpotlightReceiverId || depArgs.DeviceId == DeviceHelpers.BaffinReceiverId)
                {
                    if (ReceiverDeparted != null)
                        ReceiverDeparted(null, depArgs);
                }
            }

            if ((depArgs != null) && (depArgs.DeviceType == DeviceType.Presenter) && (PresenterDeparted != null))
                PresenterDeparted(null, depArgs);
        }

        public void NotifyEnumerationStarted()
        {
            // Both the sender and the args are null.
            if (EnumerationStarted != null)
                EnumerationStarted(null, null);
        }

        public void NotifyEnumerationFinished()
        {
            // Reports completed primary enumeration to the manager before raising the event, and
            // does so even when no handler is attached.
            PostToMgr.SendPrimaryEnumerationStatus(FenleRix.IPC.Message.PrimaryEnumerationStatus.Completed, false);
            if (EnumerationFinished != null)
                EnumerationFinished(null, null);
        }

        public void NotifyConnectivityStatusChanged(TaltaRel.ConnectivityStatusChangedEventArgs connArgs)
        {
            if (ConnectivityStatusChanged != null)
                ConnectivityStatusChanged(null, connArgs);
        }

        public void NotifyPing(int ping)
        {
            // Wraps the raw ping value in new event args before raising Ping.
            if (Ping != null)
                Ping(null, new TaltaRel.PingEventArgs() { Ping = ping });
        }

        public void NotifyDFUArrived(TaltaRel.DFUArrivedArgs dfuArgs)
        {
            if (DFUArrived != null)
                DFUArrived(null, dfuArgs);
        }

        public void NotifyDFUStarted()
        {
            // Passes this as the sender, whereas the device and DFU progress events above pass
            // null.
            if (DFUStarted != null)
                DFUStarted(this, null);
        }

        public void NotifyDFUUpToDate()
        {
            if (DFUUpToDate != null)
                DFUUpToDate(this, null);
        }

        public void NotifySoftwareUpToDate()
        {
            if (SoftwareUpToDate != null)
                SoftwareUpToDate(this, null);
        }

        public void NotifyDFUProgressChanged(TaltaRel.DFUProgressChangedArgs progressChangedArgs)
        {
            if (DFUProgressChanged != null)
                DFUProgressChanged(null, progressChangedArgs);
        }

        public void NotifyDFUStatus(TaltaRel.DFUStatusArgs statusArgs)
        {
            if (DFUStatus != null)
                DFUStatus(null, statusArgs);
        }

        public void NotifyDFUError(TaltaRel.DFUErrorArgs dFUErrorArgs)
        {
            if (DFUError != null)
                DFUError(null, dFUErrorArgs);
        }

        public void NotifyFeature(TaltaRel.NotifyFeatureEventArgs notifyFeatureEventArgs)
        {
            if (Feature != null)
                Feature(null, notifyFeatureEventArgs);
        }

        public void NotifyCursorStatus(TaltaRel.NotifyCursorEventArgs notifyCursorEventArgs)
        {
            if (Cursor != null)
                Cursor(null, notifyCursorEventArgs);
        }

        public void NotifyAnalyticsFeature(TaltaRel.NotifyAnalyticEventArgs notifyAnalyticsFeatureEventArgs)
        {
            if (AnalyticsFeature != null)
                AnalyticsFeature(null, notifyAnalyticsFeatureEventArgs);
        }

        /// <summary>
        /// Both battery notifications take the same args type; which method is called decides
        /// whether the normal or the critical event fires.
        /// </summary>
        public void NotifyBatteryStatusChanged(TaltaRel.BatteryStatusChangedEventArgs battArgs)
        {
            if (BatteryStatusStatusChanged != null)
                BatteryStatusStatusChanged(null, battArgs);
        }

        public void NotifyBatteryStatusCriticalChanged(TaltaRel.BatteryStatusChangedEventArgs battArgs)
        {
            if (BatteryStatusStatusCriticalChanged != null)
                BatteryStatusStatusCriticalChanged(null, battArgs);
        }

        public void SendQueryBluetoothRadioStatus()
        {
            PostToMgr.SendQueryBluetoothRadioStatus();
        }

        public void NotifyBluetoothRadioStatus(TaltaRel.BluetoothRadioStatusEventArgs args)
        {
            if (BluetoothRadioStatus != null)
                BluetoothRadioStatus(this, args);
        }

        public void SendQueryBatteryStatus(uint deviceId, uint unitId)
        {
            PostToMgr.SendBatteryStatusQuery(deviceId, unitId);
        }

        /// <summary>
        /// Only a success result raises Open or Closed. Any other error code goes to
        /// OpenLockError, whatever the state, and unknown states are ignored.
        /// </summary>
        public void NotifyOpenLockChanged(TaltaRel.ReceiverLockErrorEventArgs lockArgs)
        {
            if (lockArgs.Error == IPC.Types.OpenLockError.NoError)
            {
                switch (lockArgs.State)
                {
                    case OpenLockState.Closed:
                        if (OpenLockClosed != null)
                            OpenLockClosed(this, lockArgs);
                        break;
                    case OpenLockState.Open:
                        if (OpenLockOpen != null)
                            OpenLockOpen(this, lockArgs);
                        break;
                    default:
                        break;
                }
            }
            else
                RaiseOpenLockError(lockArgs);
        }

        private void RaiseOpenLockError(TaltaRel.ReceiverLockErrorEventArgs error)
        {
            if (OpenLockError != null)
            {
                OpenLockError(this, error);
            }
        }

        /// <summary>
        /// Firmware, software update and full update results are passed through unchanged, with
        /// this as the sender.
        /// </summary>
        public void NotifyFirmware(TaltaRel.FirmwareVersionChangedEventArgs fwArgs)
        {
            if (FirmwareInfoReceived != null)
            {
                FirmwareInfoReceived(this, fwArgs);
            }
        }

        public void NotifySoftwareUpdate(TaltaRel.SoftwareUpdateResultsEventArgs swArgs)
        {
            if (SoftwareUpdateReceived != null)
            {
                SoftwareUpdateReceived(this, swArgs);
            }
        }

        public void NotifyFullUpdateArrived(TaltaRel.FullUpdateArrivedEventArgs fullArgs)
        {
            if (FullUpdateArrived != null)
            {
                FullUpdateArrived(this, fullArgs);
            }
        }

        public void NotifyFWUpdateCheckIsDone()
        {
            if (FWUpdateCheckIsDone != null)
            {
                FWUpdateCheckIsDone(this, null);
            }
        }

        /// <summary>
        /// Passes the onboarding closing state string to the manager unchanged.
        /// </summary>
        public void ReportOnBoardingClosure(string State)
        {
            PostToMgr.SendOnBoardingClosingState(State);
        }

        /// <summary>
        /// ShowUI and the two presentation events below carry no data; the sender is this and the
        /// args are null.
        /// </summary>
        public void NotifyShowUI()
        {
            if (ShowUI != null)
                ShowUI(this, null);
        }

        public void NotifyStartPresentationInvoked()
        {
            if (StartPresentationInvoked != null)
                StartPresentationInvoked(this, null);
        }

        public void NotifyBackToPresentationInvoked()
        {
            if (BackToPresentationInvoked != null)
                BackToPresentationInvoked(this, null);
        }
    }
}
