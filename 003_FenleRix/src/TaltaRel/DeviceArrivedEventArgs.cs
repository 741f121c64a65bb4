using System;
using FenleRix.IPC.Types;

namespace TaltaRel
{
    /// <summary>
    /// A device (presenter or receiver) reported by the manager, as PipeServer builds it from a
    /// DeviceArrival message. BatteryStatus and ChargeLevel change later with battery reports.
    /// </summary>
    public class DeviceArrivedEventArgs : EventArgs
    {
        public uint DeviceId { get; private set; }
        public int ExtendedModelId { get; private set; }
        public DeviceType DeviceType { get; private set; }
        public bool ConnectivityStatus { get; private set; }
        public ConnectionType ConnectivityType { get; private set; }
        public PairingMethodType PairingType { get; private set; }
        public BatteryStatus BatteryStatus { get; set; }
        public uint ChargeLevel { get; set; }
        public string DeviceName { get; private set; }
        public uint DeviceSupported { get; private set; }
        public string ParentReceiverId { get; private set; }
        public string SlotNumber { get; private set; }
        public uint UnitId { get; private set; }
        public uint PairingDevicesCount { get; private set; }

        public DeviceArrivedEventArgs(uint deviceId, int extendedModelId, DeviceType deviceType, bool connectivityStatus,
            ConnectionType connectivityType, PairingMethodType pairingType, BatteryStatus batteryStatus, uint chargeLevel,
            string deviceName, uint deviceSupported, string parentReceiverId, string slotNumber, uint unitId, uint pairingDevicesCount)
        {
            DeviceId = deviceId;
            ExtendedModelId = extendedModelId;
            DeviceType = deviceType;
            ConnectivityStatus = connectivityStatus;
            ConnectivityType = connectivityType;
            PairingType = pairingType;
            BatteryStatus = batteryStatus;
            ChargeLevel = chargeLevel;
            DeviceName = deviceName;
            DeviceSupported = deviceSupported;
            ParentReceiverId = parentReceiverId;
            SlotNumber = slotNumber;
            UnitId = unitId;
            PairingDevicesCount = pairingDevicesCount;
        }

        /// <summary>
        /// Carries only the device id; the onboarding states route receivers by id alone.
        /// </summary>
        public DeviceArrivedEventArgs(uint deviceId)
        {
            DeviceId = deviceId;
        }
    }
}
