/*
 * Receives JSON messages from the manager on a named pipe and turns each one into a log entry and,
 * for most message ids, a call on the IpcCommunicator. A background reader thread accepts one
 * client at a time on an inbound message-mode pipe, rebuilds each pipe message from 256-byte reads
 * and queues its text. A second background thread waits on an auto-reset event, empties the queue
 * and hands each message to the WPF application dispatcher. There ProcessMessage reads the numeric
 * id, deserializes the full shape for that id and builds the event args. All state is static,
 * CreatePipeServer must run first, and StopPipeServer ends both threads.
 */
using FenleRix.IPC;
using FenleRix.IPC.Message;
using FenleRix.IPC.Types;
using TaltaRel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace FenleRix.Util
{
    /// <summary>
    /// Static service for the manager-to-UI direction; every member is static, so a second
    /// CreatePipeServer call would overwrite the shared thread, pipe and communicator fields.
    /// </summary>
    public class NamedPipeMgrToUiService
    {
        /// <summary>
        /// Read chunk size in bytes. A longer pipe message is read in pieces, e.g. 600 bytes arrive
        /// as reads of 256, 256 and 88, and IsMessageComplete turns true only after the last one.
        /// </summary>
        private static readonly int _bufferSize = 256;
        /// <summary>
        /// Created on the reader thread, not in CreatePipeServer, and closed in that thread's
        /// finally block.
        /// </summary>
        private static NamedPipeServerStream _pipeServer = null;
        private static Thread _pipeServerThread = null;
        private static Thread _messageDispatcherThread = null;
        /// <summary>
        /// Auto-reset, so each WaitOne consumes one Set. Several Sets while the dispatcher is busy
        /// collapse into one wake-up, which loses nothing because the dispatcher drains the whole
        /// queue on every wake-up.
        /// </summary>
        private static AutoResetEvent _serverMessageAvailableEvent = new AutoResetEvent(false);
        /// <summary>
        /// Non-generic queue of message strings shared by the reader thread (producer) and the
        /// dispatcher thread (consumer); Enqueue and Dequeue are done under its SyncRoot lock.
        /// </summary>
        private static Queue _serverMessages = new Queue();

        /// <summary>
        /// Stored by CreatePipeServer; most ProcessMessage cases call through it, so it must be set
        /// before the first message is dispatched.
        /// </summary>
        private static IpcCommunicator _ipcCommunicator;

        /// <summary>
        /// Stores the communicator, then starts the dispatcher thread and after it the reader
        /// thread. Both are background threads, so they do not keep the process alive at exit.
        /// </summary>
        public static void CreatePipeServer(string pipeName, IpcCommunicator ipcCommunicator)
        {
            _ipcCommunicator = ipcCommunicator;

            Logger.Instance.LogInfo("[PIPEIPC] Creating Server Message Dispatcher");
            _messageDispatcherThread = new Thread(MessageDispatcher);
            _messageDispatcherThread.SetApartmentState(ApartmentState.STA);
            _messageDispatcherThread.IsBackground = true;
            _messageDispatcherThread.Start();

            Logger.Instance.LogInfo("[PIPEIPC] Creating PipeServer, pipeName=" + pipeName);
            _pipeServerThread = new Thread(PipeServer);
            _pipeServerThread.SetApartmentState(ApartmentState.STA);
            _pipeServerThread.IsBackground = true;
            // The pipe name travels as the Thread.Start object argument and is cast back to string
            // inside PipeServer.
            _pipeServerThread.Start(pipeName);
        }

        /// <summary>
        /// Must follow CreatePipeServer, otherwise the thread fields are null and the first Abort
        /// throws NullReferenceException. The name is only logged. Each Abort raises
        /// ThreadAbortException in its thread, which that thread's own catch handles, and the Joins
        /// wait until both threads have ended.
        /// </summary>
        public static void StopPipeServer(string pipeName)
        {
            Logger.Instance.LogInfo("[PIPEIPC] Stopping PipeServer, pipeName=" + pipeName);
            _pipeServerThread.Abort();
            _messageDispatcherThread.Abort();
            _pipeServerThread.Join();
            _messageDispatcherThread.Join();
            Logger.Instance.LogInfo("[PIPEIPC] PipeServer stopped");
        }

        /// <summary>
        /// Consumer loop: sleeps on the event, then dequeues and dispatches until the queue is
        /// empty, then sleeps again.
        /// </summary>
        private static void MessageDispatcher()
        {
            string msg;

            try
            {
                while (true)
                {
                    _serverMessageAvailableEvent.WaitOne();
                    while (_serverMessages.Count > 0)
                    {
                        lock (_serverMessages.SyncRoot)
                        {
                            // Only the dequeue is under the lock, so the reader can keep enqueuing
                            // while a message is being processed on the UI thread.
                            msg = (string)_serverMessages.Dequeue();
                        }
                        Logger.Instance.LogInfo("[PIPEIPC] Processing message=" + msg);
                        // Invoke is synchronous: this thread waits until the UI thread has run
                        // ProcessMessage. Messages are therefore handled one at a time and in
                        // arrival order, and the lambda reads msg before the loop assigns the next
                        // value.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                // A message that fails, for example when the payload deserializes
                                // to null or lacks a field, is logged and the loop goes on.
                                ProcessMessage(msg);
                            }
                            catch (Exception e)
                            {
                                Logger.Instance.LogError("[PIPEIPC] [WARN]: PipeServer ProcessMessage caught " + e.GetType().Name + ": " + e.Message);
                            }
                        }));
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Reached when StopPipeServer aborts this thread.
                Logger.Instance.LogInfo("[PIPEIPC] PipeServer MessageDispatcher aborted");
            }
            catch (Exception e)
            {
                // Any other exception leaves the loop, so this thread ends and queued messages are
                // no longer dispatched.
                Logger.Instance.LogError("[PIPEIPC] [WARN] Caught exception in PipeServer MessageDispatcher: " + e.Message);
            }
        }

        /// <summary>
        /// Reader loop: waits for a client and reads messages until the client closes, then
        /// disconnects and waits again. The pipe allows one instance, so clients are served one
        /// after another.
        /// </summary>
        private static void PipeServer(object pipeName)
        {
            // The decoder keeps state between reads, so a multibyte character split across two
            // 256-byte reads still decodes correctly. Reset clears that state between messages.
            Decoder decoder = Encoding.Default.GetDecoder();
            Byte[] readBytes = new Byte[_bufferSize];
            Char[] readChars = new Char[_bufferSize];
            int numBytes = 0;
            StringBuilder msg = new StringBuilder();

            try
            {
                // Message transmission mode makes each client write a separate pipe message, and
                // IsMessageComplete marks where one ends. The 1 allows a single server instance.
                _pipeServer = new NamedPipeServerStream((string)pipeName,
                    PipeDirection.In, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous);

                while (true)
                {
                    Logger.Instance.LogInfo("[PIPEIPC] PipeServer thread waiting for connection, pipeName=" + pipeName);
                    // Blocks this thread until a client connects; StopPipeServer's Abort is what
                    // ends a wait here.
                    _pipeServer.WaitForConnection();

                    do
                    {
                        // Clears the builder so each queued string holds exactly one pipe message.
                        msg.Length = 0;
                        do
                        {
                            // A return of 0 means the client has closed its end; a positive count
                            // is a chunk of the current message.
                            numBytes = _pipeServer.Read(readBytes, 0, _bufferSize);
                            if (numBytes > 0)
                            {
                                int numChars = decoder.GetCharCount(readBytes, 0, numBytes);
                                decoder.GetChars(readBytes, 0, numBytes, readChars, 0);
                                msg.Append(readChars, 0, numChars);
                            }
                        } while (numBytes > 0 && !_pipeServer.IsMessageComplete);
                        decoder.Reset();

                        // Only a pass whose last read returned bytes is queued. Trace for a client
                        // that sends one message per connection: the first pass reads N bytes with
                        // IsMessageComplete true and queues the text, then the next pass reads 0,
                        // queues nothing and ends the outer loop.
                        if (numBytes > 0)
                        {
                            lock (_serverMessages.SyncRoot)
                            {
                                _serverMessages.Enqueue(msg.ToString());
                            }
                            _serverMessageAvailableEvent.Set();
                        }
                    } while (numBytes != 0);	/* keep looping if client writes multiple messages */
                    // Releases the single instance so that WaitForConnection can accept the next
                    // client.
                    _pipeServer.Disconnect();
                }
            }
            catch (ThreadAbortException e)
            {
                Logger.Instance.LogInfo("[PIPEIPC] MgrToUi pipe server aborted: " + e.Message);
            }
            catch (Exception e)
            {
                // Any other failure ends the accept loop for good, and the finally block closes
                // the pipe, so no further manager messages are received.
                Logger.Instance.LogInfo("[PIPEIPC] [ERROR] Caught exception in MgrToUi pipe server: " + e.Message);
            }
            finally
            {
                // Null-conditional because the constructor may throw before _pipeServer is
                // assigned.
                _pipeServer?.Close();
            }
        }

        /// <summary>
        /// Runs on the UI thread when called from MessageDispatcher. It deserializes the text once
        /// as MessageBase to get only the id, then switches on it. Most cases deserialize the same
        /// text again into the shape for that id, build event args, log them and call the matching
        /// IpcCommunicator method. Exceptions propagate to the caller.
        /// </summary>
        public static void ProcessMessage(string msg)
        {
            // Null or empty text is ignored without a log entry.
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            // Fields other than id are ignored here; each case reads its own fields from msg.
            var messageFrame = JsonConvert.DeserializeObject<MessageBase>(msg);
            Logger.Instance.LogDebug("-----IPC message received: " + messageFrame.id + ", " + msg.Trim());

            // Ids are compared as UInt32 casts of MessageType. Several ids in the later cases are
            // rejected or ignored here rather than handled.
            switch (messageFrame.id)
            {
                // The numeric JSON fields are cast straight to enums. A C# enum cast does not
                // check the value, so an undefined number is passed on unchanged.
                case (UInt32)MessageType.DeviceArrival:
                    var deviceArrival = JsonConvert.DeserializeObject<MgrToUiMessages.DeviceArrival>(msg);
                    var dArrival = new DeviceArrivedEventArgs(
                                        deviceArrival.device_id,
                            deviceArrival.extended_modelid,
                                        (DeviceType)deviceArrival.device_type,
                                        deviceArrival.connection_status,
                                        (ConnectionType)deviceArrival.connection_type,
                                        (PairingMethodType)deviceArrival.pairing_method,
                                        (BatteryStatus)deviceArrival.battery_status,
                                        deviceArrival.battery_level,
                                        deviceArrival.device_name,
                                        deviceArrival.device_support_type,
                                        deviceArrival.parent_receiver_id,
                                        deviceArrival.slot_number,
                                        deviceArrival.unit_id,
                                        deviceArrival.pairingDevicesCount);

                    // {0:x4} prints an integer id in hex padded to four digits; for example, 26 is
                    // logged as 0x001a.
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Device Arrival. DevId: 0x{0:x4}, DevType: {1}, ConnStat: {2}, ConnType: {3}, PairMethod: {4}, BatteryStatus: {5}, ChargeLevel: {6}, DeviceName: {7}, DeviceSupported: {8}, ParentReceiverId: {9}, SlotNumber: {10}, UnitId:{11}",
                                                   dArrival.DeviceId, dArrival.DeviceType,
                                                   dArrival.ConnectivityStatus, dArrival.ConnectivityType, dArrival.PairingType,
                                                   dArrival.BatteryStatus, dArrival.ChargeLevel,
                                                   dArrival.DeviceName, dArrival.DeviceSupported, dArrival.ParentReceiverId, dArrival.SlotNumber, dArrival.UnitId));

                    _ipcCommunicator.NotifyDeviceArrived(dArrival); 
                    break;

                // Uses the same DeviceArrival payload and event args as DeviceArrival and differs
                // only in the communicator method called. The log text is identical, so the log
                // alone does not show which of the two ids arrived.
                case (UInt32)MessageType.EmptyDeviceArrival:
                    var emptyDeviceArrival = JsonConvert.DeserializeObject<MgrToUiMessages.DeviceArrival>(msg);
                    var emptyDeviceArrivalEvent = new DeviceArrivedEventArgs(
                                        emptyDeviceArrival.device_id,
                                        emptyDeviceArrival.extended_modelid,
                                        (DeviceType)emptyDeviceArrival.device_type,
                                        emptyDeviceArrival.connection_status,
                                        (ConnectionType)emptyDeviceArrival.connection_type,
                                        (PairingMethodType)emptyDeviceArrival.pairing_method,
                                        (BatteryStatus)emptyDeviceArrival.battery_status,
                                        emptyDeviceArrival.battery_level,
                                        emptyDeviceArrival.device_name,
                                        emptyDeviceArrival.device_support_type,
                                        emptyDeviceArrival.parent_receiver_id,
                                        emptyDeviceArrival.slot_number,
                                        emptyDeviceArrival.unit_id,
                                        emptyDeviceArrival.pairingDevicesCount);

                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Device Arrival. DevId: 0x{0:x4}, DevType: {1}, ConnStat: {2}, ConnType: {3}, PairMethod: {4}, BatteryStatus: {5}, ChargeLevel: {6}, DeviceName: {7}, DeviceSupported: {8}, ParentReceiverId: {9}, SlotNumber: {10}, UnitId:{11}",
                                                   emptyDeviceArrivalEvent.DeviceId, emptyDeviceArrivalEvent.DeviceType,
                                                   emptyDeviceArrivalEvent.ConnectivityStatus, emptyDeviceArrivalEvent.ConnectivityType, emptyDeviceArrivalEvent.PairingType,
                                                   emptyDeviceArrivalEvent.BatteryStatus, emptyDeviceArrivalEvent.ChargeLevel,
                                                   emptyDeviceArrivalEvent.DeviceName, emptyDeviceArrivalEvent.DeviceSupported, emptyDeviceArrivalEvent.ParentReceiverId, emptyDeviceArrivalEvent.SlotNumber, emptyDeviceArrivalEvent.UnitId));

                    _ipcCommunicator.NotifyEmptyDeviceArrived(emptyDeviceArrivalEvent);

                    break;

                // A removal carries fewer fields than an arrival: no battery, name, model, support
                // type or unit id.
                case (UInt32)MessageType.DeviceRemoval:
                    var deviceRemoval = JsonConvert.DeserializeObject<MgrToUiMessages.DeviceRemoval>(msg);
                    var dRemoval = new DeviceDepartedEventArgs(
                        deviceRemoval.device_id,
                        (DeviceType)deviceRemoval.device_type,
                                        deviceRemoval.connection_status,
                                        (ConnectionType)deviceRemoval.connection_type,
                                        (PairingMethodType)deviceRemoval.pairing_method,
                                        deviceRemoval.parent_receiver_id,
                                         deviceRemoval.slot_number);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Device Removal. DevId: 0x{0:x4}, ParentReceiverId: {1}, SlotNumber: {2}",
                        dRemoval.DeviceId, dRemoval.ParentReceiverId, dRemoval.SlotNumber));
                    _ipcCommunicator.NotifyDeviceDeparted(dRemoval);
                    break;

                // This id and EnumerationFinished carry no payload beyond the id, so nothing more
                // is deserialized.
                case (UInt32)MessageType.EnumerationStarted:
                    Logger.Instance.LogInfo("[PIPEIPC] Received Start of Device Enumeration.");
                    _ipcCommunicator.NotifyEnumerationStarted();
                    break;

                case (UInt32)MessageType.EnumerationFinished:
                    Logger.Instance.LogInfo("[PIPEIPC] Received End of Device Enumeration.");
                    _ipcCommunicator.NotifyEnumerationFinished();
                    break;

                // BatteryStatus and BatteryCriticalStatus share the BatteryStat payload and event
                // args type; only the log text and the communicator method differ.
                case (UInt32)MessageType.BatteryStatus:
                    var batteryStat = JsonConvert.DeserializeObject<MgrToUiMessages.BatteryStat>(msg);
                    var bStatChange = new BatteryStatusChangedEventArgs(
                                           batteryStat.slot_number,
                                           batteryStat.device_id,
                                           (BatteryStatus)batteryStat.battery_status,
                                           batteryStat.battery_level,
                                           batteryStat.unit_id);
                    Logger.Instance.LogInfo(String.Format("@@@@[PIPEIPC] Received Battery Status Changed. DevId: 0x{0:x4}, BattStat: {1}, BattLev: {2}, unit_id:{3}@@@@",
                                                    bStatChange.DeviceId, bStatChange.Status, bStatChange.ChargeLevel, bStatChange.UnitId));
                    _ipcCommunicator.NotifyBatteryStatusChanged(bStatChange);
                    break;

                case (UInt32)MessageType.BatteryCriticalStatus:
                    var criticalBatteryStat = JsonConvert.DeserializeObject<MgrToUiMessages.BatteryStat>(msg);
                    var cBStatChange = new BatteryStatusChangedEventArgs(
                                                    criticalBatteryStat.slot_number,
                                                    criticalBatteryStat.device_id,
                                                    (BatteryStatus)criticalBatteryStat.battery_status,
                                                    criticalBatteryStat.battery_level,
                                                    criticalBatteryStat.unit_id);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Battery Status Critical Changed. DevId: 0x{0:x4}, BattStat: {1}, BattLev: {2} with unit_id: {3}",
                                                    cBStatChange.DeviceId, cBStatChange.Status, cBStatChange.ChargeLevel, cBStatChange.UnitId));
                    _ipcCommunicator.NotifyBatteryStatusCriticalChanged(cBStatChange);
                    break;
                      
                case (UInt32)MessageType.ConnectionStatus:
                    var connStat = JsonConvert.DeserializeObject<MgrToUiMessages.ConnectivityStat>(msg);
                    // Constructor order is slot number, status, device id, unit id; a
                    // BatteryStatusChangedEventArgs also starts with the slot number.
                    var cStatChange = new ConnectivityStatusChangedEventArgs(
                                                    connStat.slot_number,
                        connStat.conn_status,
                        connStat.device_id,
                        connStat.unit_id);
                    Logger.Instance.LogInfo(String.Format("@@@@[PIPEIPC] Received Connection Status Changed. DevId: 0x{0:x4}, ConnStat: {1}@@@@",
                        cStatChange.DeviceId, cStatChange.Status));
                    _ipcCommunicator.NotifyConnectivityStatusChanged(cStatChange);
                    break;

                case (UInt32)MessageType.FirmwareVersion:
                    var firmVer = JsonConvert.DeserializeObject<MgrToUiMessages.FirmwareVer>(msg);
                    // The three version parts from the payload are combined, and the Value of the
                    // combined version is what the event args carry.
                    var fver = new FirmwareVersion(firmVer.fw_version, firmVer.fw_revision, firmVer.fw_build);
                    var fChange = new FirmwareVersionChangedEventArgs(
                                            firmVer.device_id,
                                            fver.Value,
                                            firmVer.parent_receiver_id,
                                            firmVer.slot_number,
                                            firmVer.unit_id);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Device Firmware Version. Device id: 0x{0:x4}, Firmware version: {1}, ParentReceiverId: {2}, SlotNumber: {3}",
                        fChange.DeviceId, fChange.Version, fChange.ParentReceiverId, fChange.SlotNumber));
                    _ipcCommunicator.NotifyFirmware(fChange);
                    break;

                case (UInt32)MessageType.SoftwareUpdate:
                    var swUpdate = JsonConvert.DeserializeObject<MgrToUiMessages.SwUpdate>(msg);

                    // Dispatches on software_id. An application update and a firmware update reach
                    // different communicator methods, and the firmware form also carries force and
                    // unit_id. Any other software_id matches neither case and is dropped without a
                    // log entry.
                    switch (swUpdate.software_id)
                    {
                        case (UInt32)SwUpdateType.Application:
                            Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Software Update message. UpdateId {0}", swUpdate.software_id));
                            _ipcCommunicator.NotifySoftwareUpdate(new SoftwareUpdateResultsEventArgs() {
                                IsAvailable = swUpdate.is_available,
                                Current_Version = swUpdate.current_version,
                                Update_Version = swUpdate.update_version});
                            break;

                        case (UInt32)SwUpdateType.Firmware:
                            Logger.Instance.LogInfo(String.Format("..... [PIPEIPC] Received Firmware Update message. UnitId {0} curr ver {1} upd ver {2}", swUpdate.unit_id, swUpdate.current_version, swUpdate.update_version));
                            _ipcCommunicator.NotifyDFUArrived(new DFUArrivedArgs() { IsForceUpdate = swUpdate.force, IsAvailable = swUpdate.is_available, Current_Version = swUpdate.current_version, Update_Version = swUpdate.update_version, UnitId = swUpdate.unit_id });
                            break;

                    }        
                    break;

                case (UInt32)MessageType.FWUpdateCheckIsDone:
                    _ipcCommunicator.NotifyFWUpdateCheckIsDone();
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received FW Update check Is Done message."));
                    break;

                case (UInt32)MessageType.GlobalButtonSwapState:
                    var stat = JsonConvert.DeserializeObject<MgrToUiMessages.SwapStat>(msg);
                    var bss = new ButtonSwapStateEventArgs((GlobalButtonSwapState)stat.button_swap_state);
                    Logger.Instance.LogInfo("[PIPEIPC] Received Global Button Swap State: " + bss.State);
                    break;

                case (UInt32)MessageType.BluetoothRadioStatus:
                    var bTStat = JsonConvert.DeserializeObject<MgrToUiMessages.BlueToothRadioStat>(msg);
                    var btrse = new BluetoothRadioStatusEventArgs(bTStat.bt_radio_available, bTStat.ble_supported);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Bluetooth Radio Status. Available: {0}, BLE Supported: {1}",
                                                        btrse.Available, btrse.BLE_Supported));
                    _ipcCommunicator.NotifyBluetoothRadioStatus(btrse);
                    break;

                case (UInt32)MessageType.HostInfoUpdated:
                    var hostInfo = JsonConvert.DeserializeObject<MgrToUiMessages.HostInfo>(msg);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Host Info (feature 1814). DevId: {0}, CurChan: {1}, NumHosts: {2}",
                        hostInfo.device_id, hostInfo.current_host, hostInfo.number_of_hosts));
                    break;

                // The manager asks for the primary enumeration status, and the reply goes back
                // through PostToMgr with fixed values: Requested and isEnumerating false.
                case (UInt32)MessageType.PrimaryEnumerationStatusQuery:
                    PrimaryEnumerationStatus progress = PrimaryEnumerationStatus.Requested;
                    Boolean isEnumerating = false;
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Query for Primary Enumeration Status. Status: {0}, IsEnumerating: {1}",
                                                             progress, isEnumerating));
                    PostToMgr.SendPrimaryEnumerationStatus(progress, isEnumerating);
                    break;

                case (UInt32)MessageType.LockOpenStatus:
                    var openLock = JsonConvert.DeserializeObject<MgrToUiMessages.OpenLockStatus>(msg);
                    // Open-lock state and error code are cast from numbers to enums without range
                    // checks.
                    var ol = new ReceiverLockErrorEventArgs((OpenLockState)openLock.open_lock_state,
                                                            (OpenLockError)openLock.error,
                                                            openLock.parent_receiver_id,
                                                            openLock.slot_number,
                                                            openLock.device_id,
                                                            openLock.device_name);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Receiver Open Lock Status.  OpenLockState: {0}, ErrorCode: {1}, ParentReceiverId: {2}, SlotNumber: {3}, DeviceId: {4}, DeviceName: {5}",
                                                    ol.State, ol.Error, ol.ParentReceiverId, ol.SlotNumber, ol.DeviceId, ol.DeviceName));
                    _ipcCommunicator.NotifyOpenLockChanged(ol);
                    break;

                case (UInt32)MessageType.DpiShiftUpdated:
                    var dpiUpdated = JsonConvert.DeserializeObject<MgrToUiMessages.DPIInfo>(msg);
                    var dpiShiftChange = new DpiShiftUpdatedEventArgs(
                                            dpiUpdated.device_id,
                                            dpiUpdated.profile_id);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] DPI Shift Update Received - Device ID: {0:x} Profile GUID: {1}",
                                                          dpiUpdated.device_id, dpiUpdated.profile_id));
                    break;

                case (UInt32)MessageType.CrosslinkDevice:
                    var crossLinkDevices = JsonConvert.DeserializeObject<MgrToUiMessages.CrosslinkDevices>(msg);
                    var crossLinkDevicesUpdated = new CrosslinkDevicesUpdatedEventArgs(crossLinkDevices);
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] Received Crosslink Devices list - {0} Devices in list", crossLinkDevices.devices.Length));
                    break;

                case (UInt32)MessageType.GlobalSettingsUpdated:
                    var globalSettingsUpdatedEvent = new GlobalSettingsUpdatedEventArgs();
                    Logger.Instance.LogInfo("[PIPEIPC] Received Global Settings update message");
                    break;

                case (UInt32)MessageType.HostInfoUpdated1815_Extended:
                    var hostInfoUpdate1815 = JsonConvert.DeserializeObject<MgrToUiMessages.HostInfo1815Frame>(msg);
                    Logger.Instance.LogInfo("[PIPEIPC] Received 1815 Host Info message");
                    break;

                case (UInt32)MessageType.HostInfoUpdated4531_Extended:
                    var hostInfoUpdate4531 = JsonConvert.DeserializeObject<MgrToUiMessages.HostInfo4531Frame>(msg);
                    Logger.Instance.LogInfo("[PIPEIPC] Received 4531 Host Info message");
                    break;

                case (UInt32)MessageType.NotifyFeature:
                    {
                        // Each field read parses msg again, so this case parses the text four
                        // times. The keys must match exactly: control_id, start, device_id and
                        // unit_id.
                        var controlId = JObject.Parse(msg).GetValue("control_id").Value<Int32>();
                        var isStart = JObject.Parse(msg).GetValue("start").Value<bool>();
                        var deviceId = JObject.Parse(msg).GetValue("device_id").Value<UInt32>();
						var unitId = JObject.Parse(msg).GetValue("unit_id").Value<UInt32>();
						_ipcCommunicator.NotifyFeature(new NotifyFeatureEventArgs() { ControlId = controlId, IsStart = isStart, DeviceId = deviceId, UnitId = unitId });
                    }
                    break;

                case (UInt32)MessageType.NotifyAnalyticeFeatureMessage:
                    {
                        // Same payload keys and field types as NotifyFeature, but routed to the
                        // analytics notification.
                        var controlId = JObject.Parse(msg).GetValue("control_id").Value<Int32>();
                        var isStart = JObject.Parse(msg).GetValue("start").Value<bool>();
                        var deviceId = JObject.Parse(msg).GetValue("device_id").Value<UInt32>();
                        var unitId = JObject.Parse(msg).GetValue("unit_id").Value<UInt32>();
                        _ipcCommunicator.NotifyAnalyticsFeature(new NotifyAnalyticEventArgs() { ControlId = controlId, IsStart = isStart, DeviceId = deviceId, UnitId = unitId });
                    }
                    break;

	  case (UInt32)MessageType.NotifyPing:
		  {
			  // The ping value is read as an Int32 and passed on as a plain integer.
			  var ping = JObject.Parse(msg).GetValue("ping").Value<Int32>();
			  _ipcCommunicator.NotifyPing(ping);
		  }
		  break;

                case (UInt32)MessageType.NotifyDFUStarted:
                    {
                        _ipcCommunicator.NotifyDFUStarted();
                    }
                    break;

	case (UInt32)MessageType.NotifyDFUUpToDate:
	{
	  _ipcCommunicator.NotifyDFUUpToDate();
	}
	  break;

                case (UInt32)MessageType.NotifyDFUProgressChanged:
                    {
						// This key is camelCase (progressLevel), unlike the snake_case keys of the
						// other messages. Newtonsoft JObject lookups are case-sensitive by
						// default, so the sender must use this exact spelling.
						var progressLevel = JObject.Parse(msg).GetValue("progressLevel").Value<Int32>();
						_ipcCommunicator.NotifyDFUProgressChanged(new DFUProgressChangedArgs() { progressLevel = progressLevel });
                    }
                    break;

                case (UInt32)MessageType.NotifyDFUError:
                    {
                        // The errorCode value is stored in ErrorLevel.
                        var errorCode = JObject.Parse(msg).GetValue("errorCode").Value<Int32>();
                        _ipcCommunicator.NotifyDFUError(new DFUErrorArgs() { ErrorLevel = errorCode });
                    }
                    break;

                case (UInt32)MessageType.NotifyDFUStatus:
                    {
                        var statusCode = JObject.Parse(msg).GetValue("statusCode").Value<Int32>();
                        _ipcCommunicator.NotifyDFUStatus(new DFUStatusArgs() { StatusCode = statusCode });
                    }
                    break;

		case (UInt32)MessageType.ShowUI:
		{
		  Logger.Instance.LogInfo("[PIPEIPC] Received Show UI message");
		  _ipcCommunicator.NotifyShowUI();
		}
		break;

		
	// These ids belong to the UI-to-manager direction, so receiving one here is only logged. The
	// format shows the id twice: for example, id 42 logs as "42 (0x2a)".
	case (UInt32)MessageType.DoSoftwareUpdate:
                case (UInt32)MessageType.DoFirmwareUpdate:
		case (UInt32)MessageType.FollowSoftwareUpdateLink:
                case (UInt32)MessageType.HostInfoReports:
                case (UInt32)MessageType.GlobalSettingsQuery:
                case (UInt32)MessageType.GlobalButtonSwapQuery:
                case (UInt32)MessageType.PrimaryEnumerationStatus:
                case (UInt32)MessageType.DeviceSetup:
                case (UInt32)MessageType.DevicePropertyChanged:
				  Logger.Instance.LogInfo(String.Format("[PIPEIPC] ERROR: Received UI to Mgr message on UI listener! Message ID: {0} (0x{0:x})", messageFrame.id));
                    break;

                case (UInt32)MessageType.NotifyCursor:
                    {
                        // The cursor_status value is stored in CursorId.
                        var cursorId = JObject.Parse(msg).GetValue("cursor_status").Value<Int32>();
                        _ipcCommunicator.NotifyCursorStatus(new NotifyCursorEventArgs() { CursorId = cursorId });
                    }
                    break;
		
    case (UInt32)MessageType.StartPresentationInvoked:
    {
      _ipcCommunicator.NotifyStartPresentationInvoked();
    }
    break;

    case (UInt32)MessageType.BackToPresentationInvoked:
    {
      _ipcCommunicator.NotifyBackToPresentationInvoked();
    }
    break;

                // Accepted and ignored without a log entry, unlike the default case.
                case (UInt32)MessageType.PowerDisconnectMessage:
                    break;

  default:
                    // Unknown ids are logged in decimal and hex the same way and otherwise
                    // ignored.
                    Logger.Instance.LogInfo(String.Format("[PIPEIPC] ERROR: Unknown IPC message type received! Message ID: {0} (0x{0:x})", messageFrame.id));
                    break;
            }
        }
    }

    /// <summary>
    /// Shape shared by all messages in both directions: a JSON object with a numeric id.
    /// ProcessMessage reads the id through it first. JsonConvert.SerializeObject uses the runtime
    /// type, so NamedPipeUiToMgr.Send also writes the fields of subclasses.
    /// </summary>
    public class MessageBase
    {
        public UInt32 id;
    }

    /// <summary>
    /// Adds device addressing fields whose names match the JSON keys; receiver id and slot number
    /// are strings, and device_id is numeric.
    /// </summary>
    public class MessageDeviceBase : MessageBase
    {
        public UInt32 device_id;
        public string parent_receiver_id;
        public string slot_number;
    }
}
