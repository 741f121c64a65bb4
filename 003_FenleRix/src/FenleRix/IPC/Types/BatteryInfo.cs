using System;

namespace FenleRix.IPC.Types
{
    /// <summary>
    /// Helper class to help devise battery information from bitwise information
    /// </summary>
    public class BatteryInfo
    {
        public BatteryStatus batteryStatus;
        private uint _batteryLevel;

        /// <summary>
        /// Conctructor for BitteryInfo
        /// </summary>
        /// <param name="lParam">Packed Battery information containing the battery level in the upper WORD and the battery status in the lower WORD.</param>
        public BatteryInfo(IntPtr lParam)
        {
            // An IntPtr above Int32 range makes the int cast throw on 64-bit. The upper word is
            // clamped to 100, so 0x00C80001 gives level 100 instead of 200.
            BatteryLevel = (uint)(((int)lParam & 0xFFFF0000) >> 16);
            // The lower 16 bits give the status, e.g. 0x00320002 gives status 2 and level 50.
            batteryStatus = (BatteryStatus)((ushort)lParam.ToInt64() & 0xFFFF);
        }

        /// <summary>
        /// The battery level (to be properly set between 0 and 100).
        /// </summary>
        public uint BatteryLevel
        {
            get { return _batteryLevel; }
            set { _batteryLevel = Math.Max(0, Math.Min(100, value)); }
        }
    }
}
