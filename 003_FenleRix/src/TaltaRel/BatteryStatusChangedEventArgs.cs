using System;
using FenleRix.IPC.Types;

namespace TaltaRel
{
    public class BatteryStatusChangedEventArgs : EventArgs
    {
        public string SlotNumber { get; private set; }
        public uint DeviceId { get; private set; }
        public BatteryStatus Status { get; private set; }
        public uint ChargeLevel { get; private set; }
        public uint UnitId { get; private set; }

        public BatteryStatusChangedEventArgs(string slotNumber, uint deviceId, BatteryStatus status, uint chargeLevel, uint unitId)
        {
            SlotNumber = slotNumber;
            DeviceId = deviceId;
            Status = status;
            ChargeLevel = chargeLevel;
            UnitId = unitId;
        }
    }
}
