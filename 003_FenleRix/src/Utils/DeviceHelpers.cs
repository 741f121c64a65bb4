namespace Utils
{
    /// <summary>
    /// Device ids the manager reports: the presenters 0x6B503 (Spotlight) and 0x6B505 (Baffin),
    /// and their receivers 0xC53E and 0xC540, the two that IpcCommunicator lets through.
    /// </summary>
    public static class DeviceHelpers
    {
        private const uint SpotlightId = 0x6B503;
        private const uint BaffinId = 0x6B505;
        internal const uint SpotlightReceiverId = 0xC53E;
        internal const uint BaffinReceiverId = 0xC540;

        public static bool IsSpotlight(uint deviceId)
        {
            return deviceId == SpotlightId || deviceId == SpotlightReceiverId;
        }

        public static bool IsBaffin(uint deviceId)
        {
            return deviceId == BaffinId || deviceId == BaffinReceiverId;
        }

        public static bool IsSpotlightReceiver(uint deviceId)
        {
            return deviceId == SpotlightReceiverId;
        }

        public static bool IsBaffinReceiver(uint deviceId)
        {
            return deviceId == BaffinReceiverId;
        }

        public static bool IsGuruDeviceOrReceiver(uint deviceId)
        {
            return IsSpotlight(deviceId) || IsBaffin(deviceId);
        }
    }
}
