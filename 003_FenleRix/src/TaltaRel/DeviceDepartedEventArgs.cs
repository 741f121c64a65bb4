using System;
using FenleRix.IPC.Types;

namespace TaltaRel
{
    public class DeviceDepartedEventArgs : EventArgs
    {
        public uint DeviceId { get; private set; }
        public DeviceType DeviceType { get; private set; }
        public bool ConnectionStatus { get; private set; }
        public ConnectionType ConnectivityType { get; private set; }
        public string ParentReceiverId { get; private set; }
        public string SlotNumber { get; private set; }

        public DeviceDepartedEventArgs(uint deviceId, DeviceType deviceType, bool connectionStatus, ConnectionType connectivityType,
            PairingMethodType pairingType, string parentReceiverId, string slotNumber)
        {
            DeviceId = deviceId;
            DeviceType = deviceType;
            ConnectionStatus = connectionStatus;
            ConnectivityType = connectivityType;
            ParentReceiverId = parentReceiverId;
            SlotNumber = slotNumber;
        }
    }
}
