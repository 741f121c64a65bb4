// Stand-in for CalreTixMgr.exe, the device manager that the apps start from their working
// directory (TaihoCore) and talk to over named pipes. It plays the manager and one Spotlight
// presenter (0x6B503) paired to one receiver (0xC53E), following the wire protocol written at
// the top of 003_FenleRix/src/FenleRix/Util/PostToMgr.cs:
//   - it serves the manager pipe (ManagerIPC{...}) and answers each PostToMgr command on the pipe
//     of the UI it serves: the onboarding tour's (OnboardingIPC{...}) while that one answers, else
//     the main app's (PresenterIPC{...}). ShowUI always goes to the main app.
//   - the update checks report the application as the file version of CalreTix.exe in the working
//     folder (else of this manager), and the presenter's firmware as its build.
//   - a second copy finds a manager answering on the manager pipe and exits.
//   - the device's buttons and cable are words typed on its console, one a line:
//       next, back, cursor          a press of that button (control ids 217, 219, 80)
//       holdnext, holdback, holdcursor  a long press (control ids 218, 220, 216)
//       plug, unplug                the receiver goes in or out of the USB port
//       battery N [charging]        the presenter's battery is now at N percent, with the cable out
//                                   or in (Charging, Charged at 100); falling to 5 also sends
//                                   BatteryCriticalStatus
//       sleep, wake                 the presenter's link drops or comes back (ConnectionStatus)
//       link usb|unifying|bluetooth the presenter departs and arrives again linked so
//       newfirmware, newapp         the next update checks offer the next firmware build (until
//                                   StartDfuUpdate installs it) or the next application version
//       quit                        the manager exits
//   - it also exits when the apps signal the global shutdown event (Interop.SendGlobalShutdownEvent).
using FenleRix.IPC.Message;
using FenleRix.IPC.Types;
using FenleRix.Util;
using FenleRix.Util.MgrToUiMessages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace CalreTixMgr
{
    class Program
    {
        static readonly string Session = System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString();
        static readonly string MainAppPipe = "PresenterIPC{53634aa4-90bd-9cf0-aabf-d1a70699abed-" + Session + "}";
        static readonly string OnboardingPipe = "OnboardingIPC{53634aa4-90bd-9cf0-aabf-d1a70699abed-" + Session + "}";

        const uint ReceiverId = 0xC53E;
        const uint PresenterId = 0x6B503;
        const string ReceiverSlot = "0";
        const string PresenterSlot = "1";
        const uint PresenterUnitId = 0x5A3C1F20;

        // The device state; the lock keeps console words and pipe commands in order.
        static readonly object State = new object();
        static bool _receiverPlugged = true;
        static bool _presenterPaired = true;
        static uint _batteryLevel = 80;
        static ushort _fwBuild = 0x2A;
        static bool _charging;
        static bool _awake = true;
        static ConnectionType _link = ConnectionType.Unifying;
        static bool _newFirmware;
        static bool _newApp;
        static readonly Dictionary<string, ushort> _settings = new Dictionary<string, ushort>();
        // Commands wait here, so the manager pipe is free again at once for the next one.
        static readonly BlockingCollection<JObject> _commands = new BlockingCollection<JObject>();

        static int Main(string[] args)
        {
            NamedPipeServerStream server;
            try
            {
                // Under Mono a second server of the same name takes the pipe over, so a copy first
                // looks for a manager that answers.
                using (NamedPipeClientStream probe = new NamedPipeClientStream(".", NamedPipeUiToMgr.PipeName, PipeDirection.Out))
                {
                    probe.Connect(200);
                }
                Console.WriteLine("Another manager serves " + NamedPipeUiToMgr.PipeName + "; exiting.");
                return 0;
            }
            catch (Exception e) when (e is TimeoutException || e is IOException)
            {
            }
            try
            {
                server = new NamedPipeServerStream(NamedPipeUiToMgr.PipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Console.WriteLine("Another manager serves " + NamedPipeUiToMgr.PipeName + "; exiting.");
                return 0;
            }
            Console.WriteLine("CalreTixMgr stand-in: one presenter on one receiver. Words: next back cursor holdnext holdback holdcursor plug unplug battery N [charging] sleep wake link usb|unifying|bluetooth newfirmware newapp quit");
            Thread listener = new Thread(() => Listen(server)) { IsBackground = true };
            listener.Start();
            new Thread(() =>
            {
                foreach (JObject command in _commands.GetConsumingEnumerable())
                    lock (State)
                        Command(command);
            }) { IsBackground = true }.Start();

            try
            {
                EventWaitHandle shutdown = new EventWaitHandle(false, EventResetMode.ManualReset, TaltaRel.Interop.GlobalShutdownEventName);
                ThreadPool.RegisterWaitForSingleObject(shutdown, (state, timedOut) => Environment.Exit(0), null, Timeout.Infinite, true);
            }
            catch (Exception e)
            {
                Console.WriteLine("No global shutdown event: " + e.Message);
            }

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    return 0;
                lock (State)
                    Word(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            // Without a console the manager runs until it is ended.
            listener.Join();
            return 0;
        }

        static void Listen(NamedPipeServerStream server)
        {
            while (true)
            {
                server.WaitForConnection();
                try
                {
                    using (StreamReader reader = new StreamReader(server, Encoding.UTF8, false, 256, true))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.Trim().Length == 0)
                                continue;
                            Console.WriteLine("<- " + line);
                            _commands.Add(JObject.Parse(line));
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Bad message from a UI: " + e.Message);
                }
                server.Disconnect();
            }
        }

        static void Command(JObject msg)
        {
            switch ((MessageType)msg.Value<uint>("id"))
            {
                case MessageType.Ping:
                    ToUi(new { id = MessageType.NotifyPing, ping = msg.Value<int>("ping") });
                    break;
                case MessageType.EnumerateDevices:
                    ToUi(new MessageBase { id = (uint)MessageType.EnumerationStarted });
                    if (_receiverPlugged)
                        ReceiverArrives();
                    ToUi(new MessageBase { id = (uint)MessageType.EnumerationFinished });
                    break;
                case MessageType.BatteryStatusQuery:
                    if (PresenterHere())
                        ToUi(Battery(MessageType.BatteryStatus));
                    break;
                case MessageType.DeviceFirmwareVersionQuery:
                    if (PresenterHere())
                        ToUi(new FirmwareVer { id = (uint)MessageType.FirmwareVersion, device_id = PresenterId, parent_receiver_id = ReceiverSlot, slot_number = PresenterSlot, unit_id = PresenterUnitId, fw_version = 1, fw_revision = 0x12, fw_build = _fwBuild });
                    break;
                case MessageType.FeatureSettingsChange:
                    _settings[msg.Value<uint>("device_id").ToString("x") + "/" + msg.Value<ushort>("feature_id")] = msg.Value<ushort>("hint");
                    Console.WriteLine("   settings now: " + JsonConvert.SerializeObject(_settings));
                    break;
                case MessageType.HapticFeedback:
                    Console.WriteLine("   the presenter vibrates at intensity " + msg.Value<uint>("intensity"));
                    break;
                case MessageType.ReceiverOpenLock:
                    if (!_receiverPlugged)
                    {
                        ToUi(LockStatus(OpenLockState.Closed, OpenLockError.ReceiverUnplugged));
                        break;
                    }
                    ToUi(LockStatus(OpenLockState.Open, OpenLockError.NoError));
                    Thread.Sleep(1000);
                    _presenterPaired = _awake = true;
                    ToUi(Arrival(MessageType.DeviceArrival, true));
                    ToUi(LockStatus(OpenLockState.Closed, OpenLockError.NoError));
                    break;
                case MessageType.ReceiverCloseLock:
                    ToUi(LockStatus(OpenLockState.Closed, OpenLockError.NoError));
                    break;
                case MessageType.ReceiverUnpair:
                    if (PresenterHere())
                    {
                        _presenterPaired = false;
                        ToUi(Removal(PresenterId, DeviceType.Presenter, PresenterSlot));
                    }
                    break;
                case MessageType.StartDfuUpdate:
                    ToUi(new MessageBase { id = (uint)MessageType.NotifyDFUStarted });
                    for (int progress = 25; progress <= 100; progress += 25)
                    {
                        Thread.Sleep(300);
                        ToUi(new { id = MessageType.NotifyDFUProgressChanged, progressLevel = progress });
                    }
                    _fwBuild++;
                    _newFirmware = false;
                    ToUi(new { id = MessageType.NotifyDFUStatus, statusCode = 1 });
                    break;
                case MessageType.LDeviceManagerUpdateCheck:
                case MessageType.FullSoftwareUpdateCheck:
                    // There is no update server: only what newfirmware and newapp published is offered.
                    FileVersionInfo app = FileVersionInfo.GetVersionInfo(File.Exists("CalreTix.exe") ? Path.GetFullPath("CalreTix.exe") : typeof(Program).Assembly.Location);
                    ToUi(new SwUpdate { id = (uint)MessageType.SoftwareUpdate, software_id = (uint)SwUpdateType.Application, is_available = _newApp, current_version = new Version(app.FileMajorPart, app.FileMinorPart, app.FileBuildPart, app.FilePrivatePart).ToString(), update_version = _newApp ? new Version(app.FileMajorPart, app.FileMinorPart, app.FileBuildPart + 1, 0).ToString() : "" });
                    if (PresenterHere())
                        ToUi(new SwUpdate { id = (uint)MessageType.SoftwareUpdate, software_id = (uint)SwUpdateType.Firmware, is_available = _newFirmware, current_version = new FirmwareVersion(1, 0x12, _fwBuild).Value, update_version = _newFirmware ? new FirmwareVersion(1, 0x12, (ushort)(_fwBuild + 1)).Value : "", unit_id = PresenterUnitId });
                    ToUi(new MessageBase { id = (uint)MessageType.FWUpdateCheckIsDone });
                    break;
                case MessageType.QueryBluetoothRadioStatus:
                    // The host's radio, as the apps' own BLEHelper finds it.
                    ToUi(new BlueToothRadioStat { id = (uint)MessageType.BluetoothRadioStatus, bt_radio_available = Utils.BLEHelper.IsBLETurnedOn(), ble_supported = Utils.BLEHelper.IsBLESupported() });
                    break;
                case MessageType.ShowUI:
                    Send(MainAppPipe, new MessageBase { id = (uint)MessageType.ShowUI }, 1000);
                    break;
                case MessageType.OnBoardingClosingState:
                    Console.WriteLine("   onboarding closed in state " + msg.Value<string>("state"));
                    break;
                default:
                    // KeepAlive, presentation reports, PrimaryEnumerationStatus: nothing to answer.
                    break;
            }
        }

        static void Word(string[] words)
        {
            if (words.Length == 0)
                return;
            switch (words[0])
            {
                case "next": Button(TaltaRel.ControlId.RightArrow, false); break;
                case "holdnext": Button(TaltaRel.ControlId.CustomHightlight, true); break;
                case "back": Button(TaltaRel.ControlId.LeftArrow, false); break;
                case "holdback": Button(TaltaRel.ControlId.FocusScreen, true); break;
                case "cursor": Button(TaltaRel.ControlId.LeftClick, false); break;
                case "holdcursor": Button(TaltaRel.ControlId.Cursor, true); break;
                case "plug":
                    _receiverPlugged = true;
                    ReceiverArrives();
                    break;
                case "unplug":
                    if (!_receiverPlugged)
                        break;
                    if (_presenterPaired)
                        ToUi(Removal(PresenterId, DeviceType.Presenter, PresenterSlot));
                    ToUi(Removal(ReceiverId, DeviceType.Receiver, ReceiverSlot));
                    _receiverPlugged = false;
                    break;
                case "battery":
                    uint level;
                    if (words.Length < 2 || !uint.TryParse(words[1], out level) || (words.Length > 2 && words[2] != "charging"))
                    {
                        Console.WriteLine("battery needs a number, and charging while the cable is in, e.g. battery 5 or battery 40 charging");
                        break;
                    }
                    bool critical = _batteryLevel > 5 && level <= 5 && words.Length == 2;
                    _batteryLevel = Math.Min(level, 100);
                    _charging = words.Length > 2;
                    if (PresenterHere())
                        ToUi(Battery(MessageType.BatteryStatus));
                    if (PresenterHere() && critical)
                        ToUi(Battery(MessageType.BatteryCriticalStatus));
                    break;
                case "sleep":
                case "wake":
                    _awake = words[0] == "wake";
                    if (PresenterHere())
                        ToUi(new ConnectivityStat { id = (uint)MessageType.ConnectionStatus, device_id = PresenterId, parent_receiver_id = ReceiverSlot, slot_number = PresenterSlot, unit_id = PresenterUnitId, conn_status = (ushort)((_awake ? 0x8000 : 0) | (int)_link << 8 | (int)DeviceType.Presenter) });
                    break;
                case "link":
                    int link = words.Length < 2 ? -1 : Array.IndexOf(new[] { "usb", "unifying", "bluetooth" }, words[1]);
                    if (link < 0)
                    {
                        Console.WriteLine("link needs usb, unifying or bluetooth, e.g. link usb");
                        break;
                    }
                    if (PresenterHere())
                        ToUi(Removal(PresenterId, DeviceType.Presenter, PresenterSlot));
                    _link = (ConnectionType)link;
                    if (PresenterHere())
                        ToUi(Arrival(MessageType.DeviceArrival, true));
                    break;
                case "newfirmware": _newFirmware = true; break;
                case "newapp": _newApp = true; break;
                default:
                    Console.WriteLine("Unknown word: " + words[0]);
                    break;
            }
        }

        /// <summary>
        /// A press is the button going down and, a moment later, up; a long press stays down longer.
        /// </summary>
        static void Button(TaltaRel.ControlId control, bool hold)
        {
            if (!PresenterHere())
            {
                Console.WriteLine("No presenter is connected: plug the receiver in first.");
                return;
            }
            ToUi(new { id = MessageType.NotifyFeature, control_id = (int)control, start = true, device_id = PresenterId, unit_id = PresenterUnitId });
            Thread.Sleep(hold ? 1000 : 150);
            ToUi(new { id = MessageType.NotifyFeature, control_id = (int)control, start = false, device_id = PresenterId, unit_id = PresenterUnitId });
        }

        static bool PresenterHere()
        {
            return _receiverPlugged && _presenterPaired;
        }

        static void ReceiverArrives()
        {
            if (_presenterPaired)
            {
                ToUi(Arrival(MessageType.DeviceArrival, false));
                ToUi(Arrival(MessageType.DeviceArrival, true));
            }
            else
            {
                ToUi(Arrival(MessageType.EmptyDeviceArrival, false));
            }
        }

        static DeviceArrival Arrival(MessageType type, bool presenter)
        {
            if (presenter)
                return new DeviceArrival { id = (uint)type, device_id = PresenterId, device_type = (byte)DeviceType.Presenter, connection_status = _awake, connection_type = (byte)_link, battery_status = BatteryState(), battery_level = _batteryLevel, device_name = "Spotlight", device_support_type = 1, parent_receiver_id = ReceiverSlot, slot_number = PresenterSlot, unit_id = PresenterUnitId };
            return new DeviceArrival { id = (uint)type, device_id = ReceiverId, device_type = (byte)DeviceType.Receiver, connection_status = true, connection_type = (byte)ConnectionType.USB, battery_status = (ushort)BatteryStatus.UsbUnit, device_name = "USB Receiver", device_support_type = 1, parent_receiver_id = "", slot_number = ReceiverSlot, pairingDevicesCount = _presenterPaired ? 1u : 0u };
        }

        static DeviceRemoval Removal(uint deviceId, DeviceType type, string slot)
        {
            return new DeviceRemoval { id = (uint)MessageType.DeviceRemoval, device_id = deviceId, device_type = (byte)type, connection_status = false, connection_type = (byte)(type == DeviceType.Receiver ? ConnectionType.USB : _link), parent_receiver_id = type == DeviceType.Receiver ? "" : ReceiverSlot, slot_number = slot };
        }

        static BatteryStat Battery(MessageType type)
        {
            return new BatteryStat { id = (uint)type, device_id = PresenterId, parent_receiver_id = ReceiverSlot, slot_number = PresenterSlot, unit_id = PresenterUnitId, battery_status = BatteryState(), battery_level = _batteryLevel };
        }

        static ushort BatteryState()
        {
            return (ushort)(!_charging ? BatteryStatus.Discharging : _batteryLevel >= 100 ? BatteryStatus.Charged : BatteryStatus.Charging);
        }

        static OpenLockStatus LockStatus(OpenLockState state, OpenLockError error)
        {
            return new OpenLockStatus { id = (uint)MessageType.LockOpenStatus, open_lock_state = (int)state, error = (int)error, device_id = PresenterId, device_name = "Spotlight", parent_receiver_id = ReceiverSlot, slot_number = PresenterSlot };
        }

        /// <summary>
        /// To the UI served now: the onboarding tour while its pipe answers, else the main app.
        /// </summary>
        static void ToUi(object message)
        {
            if (Send(OnboardingPipe, message, 100))
                return;
            if (!Send(MainAppPipe, message, 1000))
                Console.WriteLine("   (no UI is listening)");
        }

        /// <summary>
        /// One message per connection, in one write, as PipeServer reads a whole message. Non-ASCII
        /// is escaped so that PipeServer's ANSI decoder reads the same text.
        /// </summary>
        static bool Send(string pipeName, object message, int timeoutMs)
        {
            string json = JsonConvert.SerializeObject(message, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
            byte[] bytes = Encoding.ASCII.GetBytes(json + "\n");
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    pipe.Connect(timeoutMs);
                    pipe.Write(bytes, 0, bytes.Length);
                    pipe.Flush();
                }
                Console.WriteLine("-> " + pipeName.Substring(0, pipeName.IndexOf('{')) + " " + json);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
