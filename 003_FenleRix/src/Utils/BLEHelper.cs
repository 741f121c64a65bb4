using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Utils
{
    /// <summary>
    /// Bluetooth Low Energy needs Windows 8 (6.2) or later and a local radio that is switched on.
    /// </summary>
    public static class BLEHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct BLUETOOTH_FIND_RADIO_PARAMS
        {
            public uint dwSize;
        }

        [DllImport("bthprops.cpl", SetLastError = true)]
        private static extern IntPtr BluetoothFindFirstRadio(ref BLUETOOTH_FIND_RADIO_PARAMS pbtfrp, out IntPtr phRadio);

        [DllImport("bthprops.cpl", SetLastError = true)]
        private static extern bool BluetoothFindRadioClose(IntPtr hFind);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public static bool IsBLESupported()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2);
        }

        /// <summary>
        /// A radio that is switched off is not found. Where the Bluetooth API is missing the answer
        /// is false.
        /// </summary>
        public static bool IsBLETurnedOn()
        {
            try
            {
                BLUETOOTH_FIND_RADIO_PARAMS findParams = new BLUETOOTH_FIND_RADIO_PARAMS();
                findParams.dwSize = (uint)Marshal.SizeOf(typeof(BLUETOOTH_FIND_RADIO_PARAMS));
                IntPtr radio;
                IntPtr find = BluetoothFindFirstRadio(ref findParams, out radio);
                if (find == IntPtr.Zero)
                {
                    return false;
                }
                CloseHandle(radio);
                BluetoothFindRadioClose(find);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void OpenBluetoothSettingsWindow()
        {
            Process.Start("ms-settings:bluetooth");
        }
    }
}
