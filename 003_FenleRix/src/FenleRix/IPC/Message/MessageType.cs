namespace FenleRix.IPC.Message
{
    /// <summary>
    /// The "id" of every JSON message on the pipes. Ids below 100 travel from the manager to the
    /// UI (PipeServer), ids from 100 on from the UI to the manager (PostToMgr). 18 is taken by
    /// UiToMgrMessages.SendDFUState. ShowUI travels both ways: the manager passes it on to the main
    /// app.
    /// </summary>
    public enum MessageType : uint
    {
        DeviceArrival = 1,
        DeviceRemoval = 2,
        EnumerationStarted = 3,
        EnumerationFinished = 4,
        BatteryStatus = 5,
        BatteryCriticalStatus = 6,
        ConnectionStatus = 7,
        FirmwareVersion = 8,
        SoftwareUpdate = 9,
        FWUpdateCheckIsDone = 10,
        GlobalButtonSwapState = 11,
        BluetoothRadioStatus = 12,
        HostInfoUpdated = 13,
        PrimaryEnumerationStatusQuery = 14,
        LockOpenStatus = 15,
        DpiShiftUpdated = 16,
        CrosslinkDevice = 17,
        GlobalSettingsUpdated = 19,
        HostInfoUpdated1815_Extended = 20,
        HostInfoUpdated4531_Extended = 21,
        NotifyFeature = 22,
        NotifyAnalyticeFeatureMessage = 23,
        NotifyPing = 24,
        NotifyDFUStarted = 25,
        NotifyDFUUpToDate = 26,
        NotifyDFUProgressChanged = 27,
        NotifyDFUError = 28,
        NotifyDFUStatus = 29,
        ShowUI = 30,
        NotifyCursor = 31,
        StartPresentationInvoked = 32,
        BackToPresentationInvoked = 33,
        PowerDisconnectMessage = 34,
        EmptyDeviceArrival = 35,

        DoSoftwareUpdate = 100,
        DoFirmwareUpdate = 101,
        FollowSoftwareUpdateLink = 102,
        HostInfoReports = 103,
        GlobalSettingsQuery = 104,
        GlobalButtonSwapQuery = 105,
        PrimaryEnumerationStatus = 106,
        DeviceSetup = 107,
        DevicePropertyChanged = 108,
        FeatureSettingsChange = 109,
        LDeviceManagerUpdateCheck = 110,
        FullSoftwareUpdateCheck = 111,
        KeepAlive = 112,
        Ping = 113,
        StartDfuUpdate = 114,
        PresentationStarted = 115,
        PresentationOver = 116,
        PresentationScreenChanged = 117,
        HapticFeedback = 118,
        ReceiverOpenLock = 119,
        ReceiverUnpair = 120,
        ReceiverCloseLock = 121,
        EnumerateDevices = 122,
        DeviceFirmwareVersionQuery = 123,
        QueryBluetoothRadioStatus = 124,
        BatteryStatusQuery = 125,
        OnBoardingClosingState = 126,
    }

    public enum PrimaryEnumerationStatus : uint
    {
        Requested = 0,
        Completed = 1,
    }
}
