/*
 * Wire protocol between the UI programs and the manager (CalreTixMgr.exe).
 *
 * Pipes (Byte mode; <session> is Process.SessionId, 0 under Mono):
 *   UI -> manager: ManagerIPC{53634aa4-90bd-9cf0-aabf-d1a70699abed-<session>}
 *                  served by the manager; the UI connects, writes one message, closes.
 *   manager -> UI: PresenterIPC{53634aa4-90bd-9cf0-aabf-d1a70699abed-<session>} (main app)
 *                  OnboardingIPC{53634aa4-90bd-9cf0-aabf-d1a70699abed-<session>} (onboarding)
 *                  served by IpcCommunicator; the manager writes each message in one write.
 * Every message is one JSON object followed by "\n", UTF-8, with a numeric "id"
 * (IPC.Message.MessageType) and snake_case fields: UiToMgrMessages for this direction,
 * MgrToUiMessages (and PipeServer.ProcessMessage) for the other.
 *
 * UI -> manager (id: fields):
 *   109 FeatureSettingsChange: device_id, feature_id, hint, unit_id
 *   110 LDeviceManagerUpdateCheck, 111 FullSoftwareUpdateCheck, 116 PresentationOver,
 *   122 EnumerateDevices, 124 QueryBluetoothRadioStatus, 30 ShowUI: no fields
 *   112 KeepAlive: intensity (bool), unit_id          118 HapticFeedback: intensity, unit_id
 *   113 Ping: ping                                    114 StartDfuUpdate: bootloader, unit_id
 *   115 PresentationStarted, 117 PresentationScreenChanged: monitor, left, right, top, bottom
 *   119 ReceiverOpenLock, 120 ReceiverUnpair, 121 ReceiverCloseLock: slot_number
 *   123 DeviceFirmwareVersionQuery: device_id, parent_receiver_id, slot_number, unit_id
 *   125 BatteryStatusQuery: device_id, unit_id
 *   106 PrimaryEnumerationStatus: status, is_enumerating
 *   126 OnBoardingClosingState: state
 */
using FenleRix.IPC.Message;
using FenleRix.Util.UiToMgrMessages;

namespace FenleRix.Util
{
    /// <summary>
    /// Sends the UI's commands to the manager, one message per call.
    /// </summary>
    public static class PostToMgr
    {
        public static void SendFeatureSettingsChange(uint deviceId, ushort featureId, ushort hint, uint unitId)
        {
            NamedPipeUiToMgr.Instance.Send(new SendFeatureSettingsChange(deviceId, featureId, hint, unitId));
        }

        public static void SendLDeviceManagerUpdateCheck()
        {
            NamedPipeUiToMgr.Instance.Send(new SendCommand(MessageType.LDeviceManagerUpdateCheck));
        }

        public static void SendFullSoftwareUpdateCheck()
        {
            NamedPipeUiToMgr.Instance.Send(new SendCommand(MessageType.FullSoftwareUpdateCheck));
        }

        public static void SendKeepAlive(bool intensity, uint unitId)
        {
            NamedPipeUiToMgr.Instance.Send(new SendKeepAlive(intensity, unitId));
        }

        public static void SendPing(int ping)
        {
            NamedPipeUiToMgr.Instance.Send(new SendPing(ping));
        }

        public static void SendStartDfuUpdate(bool bootloader, uint unitId)
        {
            NamedPipeUiToMgr.Instance.Send(new SendStartDfuUpdate(bootloader, unitId));
        }

        public static void SendPresentationStarted(string monitor, int left, int right, int top, int bottom)
        {
            NamedPipeUiToMgr.Instance.Send(new SendPresentationScreen(MessageType.PresentationStarted, monitor, left, right, top, bottom));
        }

        public static void SendPresentationOver()
        {
            NamedPipeUiToMgr.Instance.Send(new SendCommand(MessageType.PresentationOver));
        }

        public static void SendPresentationScreenChanged(string monitor, int left, int right, int top, int bottom)
        {
            NamedPipeUiToMgr.Instance.Send(new SendPresentationScreen(MessageType.PresentationScreenChanged, monitor, left, right, top, bottom));
        }

        public static void SendHapticFeedback(uint intensity, uint unitId)
        {
            NamedPipeUiToMgr.Instance.Send(new SendHapticFeedback(intensity, unitId));
        }

        public static void SendReceiverOpenLock(string slotNumber)
        {
            NamedPipeUiToMgr.Instance.Send(new SendReceiverCommand(MessageType.ReceiverOpenLock, slotNumber));
        }

        public static void SendReceiverUnpair(string slotNumber)
        {
            NamedPipeUiToMgr.Instance.Send(new SendReceiverCommand(MessageType.ReceiverUnpair, slotNumber));
        }

        public static void SendReceiverCloseLock(string slotNumber)
        {
            NamedPipeUiToMgr.Instance.Send(new SendReceiverCommand(MessageType.ReceiverCloseLock, slotNumber));
        }

        public static void SendEnumerateDevices()
        {
            NamedPipeUiToMgr.Instance.Send(new SendCommand(MessageType.EnumerateDevices));
        }

        public static void SendDeviceFirmwareVersionQuery(uint deviceId, uint unitId, string parentReceiverId, string slotNumber)
        {
            NamedPipeUiToMgr.Instance.Send(new SendDeviceFirmwareVersionQuery(deviceId, unitId, parentReceiverId, slotNumber));
        }

        public static void SendPrimaryEnumerationStatus(PrimaryEnumerationStatus status, bool isEnumerating)
        {
            NamedPipeUiToMgr.Instance.Send(new SendPrimaryEnumerationStatus(status, isEnumerating));
        }

        public static void SendQueryBluetoothRadioStatus()
        {
            NamedPipeUiToMgr.Instance.Send(new SendCommand(MessageType.QueryBluetoothRadioStatus));
        }

        public static void SendBatteryStatusQuery(uint deviceId, uint unitId)
        {
            NamedPipeUiToMgr.Instance.Send(new SendBatteryStatusQuery(deviceId, unitId));
        }

        public static void SendOnBoardingClosingState(string state)
        {
            NamedPipeUiToMgr.Instance.Send(new SendOnBoardingClosingState(state));
        }

        public static void SendShowUI()
        {
            NamedPipeUiToMgr.Instance.Send(new SendCommand(MessageType.ShowUI));
        }
    }
}
