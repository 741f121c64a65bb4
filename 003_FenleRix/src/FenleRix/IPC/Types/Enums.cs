namespace FenleRix.IPC.Types {
    /// <summary>
    /// The byte base type fixes each value to one byte, so any member added must fit in 0 to 255.
    /// </summary>
    public enum ConnectionType : byte {
        USB = 0,
        Unifying = 1,
        Bluetooth = 2,
        BLE = 3,
        BleOverHid = 4,
        Unknown = 5,
        // Names other parts read for the same values.
        None = Unknown,
        UnifyingReceiver = Unifying,
        StandardBluetooth = Bluetooth,
        BluetoothLowEnergy = BLE,
        BleFromAdvertisement = BLE,
        UsbAndBluetooth = BleOverHid,
        BluetoothNoUpgrade = BleOverHid,
    }

    public enum DeviceType : byte {
        Keyboard = 0,
        RemoteControl = 1,
        NumericKeypad = 2,
        Mouse = 3,
        Touchpad = 4,
        Trackball = 5,
        Presenter = 6,
        Receiver = 7,
        Unknown = 8,
        // Names other parts read for the same values.
        GuruPresenter = Presenter,
        LongRangeReceiver = Receiver,
        Dongle = Receiver,
    }

    /// <summary>
    /// Zero means success, so code that tests for a nonzero value catches every listed failure.
    /// </summary>
    public enum OpenLockError : int {
        NoError = 0,
        Timeout = 1,
        UnsupportedDevice = 2,
        TooManyDevices = 3,
        ReceiverOutOfOTPMemory = 4,
        DeviceOutOfOTPMemory = 5,
        ConnectionSequenceTimeout = 6,
        UnpluggedReceiver = 7,
        // Names other parts read for the same values.
        ReceiverOutOfMemory = ReceiverOutOfOTPMemory,
        DeviceOutOfMemory = DeviceOutOfOTPMemory,
        ReceiverUnplugged = UnpluggedReceiver,
    }

    public enum OpenLockState : int {
        Closed = 0,
        Open = 1,
    }

    /// <summary>
    /// Sent by the manager in the low word of a battery report.
    /// </summary>
    public enum BatteryStatus : ushort {
        Discharging = 0,
        Charging = 1,
        Charged = 2,
        AlternatingCurrent = 3,
        UsbUnit = 4,
    }

    public enum SwUpdateType : uint {
        Application = 0,
        Firmware = 1,
    }

    public enum GlobalButtonSwapState : int {
        NotSwapped = 0,
        Swapped = 1,
    }

    public enum PairingMethodType : byte {
        Unifying = 0,
        UnifyingReady = 1,
    }
}
