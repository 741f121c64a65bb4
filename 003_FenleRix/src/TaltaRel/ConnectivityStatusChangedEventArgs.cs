using System;
using FenleRix.IPC.Types;

namespace TaltaRel
{
    /// <summary>
    /// The manager packs the connection state like DeviceInfo: bit 15 connected, bits 8-11 the
    /// connection type.
    /// </summary>
    public class ConnectivityStatusChangedEventArgs : EventArgs
    {
        public string SlotNumber { get; private set; }
        public bool Status { get; private set; }
        public ConnectionType ConnectivityType { get; private set; }
        public uint DeviceId { get; private set; }

        public ConnectivityStatusChangedEventArgs(string slotNumber, ushort connStatus, uint deviceId, uint unitId)
        {
            DeviceInfo info = new DeviceInfo(connStatus);
            SlotNumber = slotNumber;
            Status = info.ConnectionStatus;
            ConnectivityType = info.ConnectionType;
            DeviceId = deviceId;
        }
    }
}
