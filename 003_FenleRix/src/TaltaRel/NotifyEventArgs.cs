using System;
using FenleRix.IPC.Types;
using FenleRix.Util.MgrToUiMessages;

namespace TaltaRel
{
    /// <summary>
    /// A button of the device; ControlId holds a TaltaRel.ControlId value.
    /// </summary>
    public class NotifyFeatureEventArgs : EventArgs
    {
        public int ControlId { get; set; }
        public bool IsStart { get; set; }
        public uint DeviceId { get; set; }
        public uint UnitId { get; set; }
    }

    public class NotifyAnalyticEventArgs : EventArgs
    {
        public int ControlId { get; set; }
        public bool IsStart { get; set; }
        public uint DeviceId { get; set; }
        public uint UnitId { get; set; }
    }

    public class NotifyCursorEventArgs : EventArgs
    {
        public int CursorId { get; set; }
    }

    public class PingEventArgs : EventArgs
    {
        public int Ping { get; set; }
    }

    public class BluetoothRadioStatusEventArgs : EventArgs
    {
        public bool Available { get; private set; }
        public bool BLE_Supported { get; private set; }

        public BluetoothRadioStatusEventArgs(bool available, bool bleSupported)
        {
            Available = available;
            BLE_Supported = bleSupported;
        }
    }

    public class ButtonSwapStateEventArgs : EventArgs
    {
        public GlobalButtonSwapState State { get; private set; }

        public ButtonSwapStateEventArgs(GlobalButtonSwapState state)
        {
            State = state;
        }
    }

    public class DpiShiftUpdatedEventArgs : EventArgs
    {
        public DpiShiftUpdatedEventArgs(uint deviceId, string profileId)
        {
        }
    }

    public class CrosslinkDevicesUpdatedEventArgs : EventArgs
    {
        public CrosslinkDevicesUpdatedEventArgs(CrosslinkDevices devices)
        {
        }
    }

    public class GlobalSettingsUpdatedEventArgs : EventArgs
    {
    }
}
