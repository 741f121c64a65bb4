/*
 * Declares sequential layouts matching the Win32 MONITORINFOEX and RECT structures, for passing
 * monitor data through P/Invoke.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JalriLix.Util
{
    #region PInvoke Structs
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MonitorInfoEx
    {
        public int cbSize;
        public RECT rcMonitor;
        public RECT rcWork;
        public uint dwFlags;
        /// <summary>
        /// The fixed 32-character buffer matches the Win32 device-name length, and CharSet.Auto
        /// marshals it as Unicode on Windows.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDeviceName;
    }

    public struct RECT
    {
        public int Left, Top, Right, Bottom;    
    }
    #endregion
}
