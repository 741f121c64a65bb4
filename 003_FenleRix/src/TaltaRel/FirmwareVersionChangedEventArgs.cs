using System;

namespace TaltaRel
{
    public class FirmwareVersionChangedEventArgs : EventArgs
    {
        public uint DeviceId { get; private set; }
        public string Version { get; private set; }
        public string ParentReceiverId { get; private set; }
        public string SlotNumber { get; private set; }

        public FirmwareVersionChangedEventArgs(uint deviceId, string version, string parentReceiverId, string slotNumber, uint unitId)
        {
            DeviceId = deviceId;
            Version = version;
            ParentReceiverId = parentReceiverId;
            SlotNumber = slotNumber;
        }
    }
}
