namespace FenleRix.Util.MgrToUiMessages
{
    /// <summary>
    /// Payloads of the manager's messages, field for field as PipeServer.ProcessMessage reads them.
    /// </summary>
    public class DeviceArrival : MessageDeviceBase
    {
        public int extended_modelid;
        public byte device_type;
        public bool connection_status;
        public byte connection_type;
        public byte pairing_method;
        public ushort battery_status;
        public uint battery_level;
        public string device_name;
        public uint device_support_type;
        public uint unit_id;
        public uint pairingDevicesCount;
    }

    public class DeviceRemoval : MessageDeviceBase
    {
        public byte device_type;
        public bool connection_status;
        public byte connection_type;
        public byte pairing_method;
    }

    public class BatteryStat : MessageDeviceBase
    {
        public ushort battery_status;
        public uint battery_level;
        public uint unit_id;
    }

    /// <summary>
    /// conn_status is packed as DeviceInfo reads it.
    /// </summary>
    public class ConnectivityStat : MessageDeviceBase
    {
        public ushort conn_status;
        public uint unit_id;
    }

    public class FirmwareVer : MessageDeviceBase
    {
        public ushort fw_version;
        public ushort fw_revision;
        public ushort fw_build;
        public uint unit_id;
    }

    /// <summary>
    /// software_id is a SwUpdateType.
    /// </summary>
    public class SwUpdate : MessageBase
    {
        public uint software_id;
        public bool is_available;
        public string current_version;
        public string update_version;
        public bool force;
        public uint unit_id;
    }

    public class SwapStat : MessageBase
    {
        public int button_swap_state;
    }

    public class BlueToothRadioStat : MessageBase
    {
        public bool bt_radio_available;
        public bool ble_supported;
    }

    public class HostInfo : MessageDeviceBase
    {
        public int current_host;
        public int number_of_hosts;
    }

    public class OpenLockStatus : MessageDeviceBase
    {
        public int open_lock_state;
        public int error;
        public string device_name;
    }

    public class DPIInfo : MessageDeviceBase
    {
        public string profile_id;
    }

    public class CrosslinkDevices : MessageBase
    {
        public MessageDeviceBase[] devices;
    }

    public class HostInfo1815Frame : MessageDeviceBase
    {
    }

    public class HostInfo4531Frame : MessageDeviceBase
    {
    }
}
