using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TaltaRel
{
    /// <summary>
    /// Window messages between the onboarding tour and the main app.
    /// </summary>
    public enum ApplicationMessage : int
    {
        /// <summary>
        /// wParam is a DeviceTypeSelected; the main app's MainWindow.WndProc handles it.
        /// </summary>
        SelectDefaultDeviceType = 0x4001,
    }

    public static class Interop
    {
        /// <summary>
        /// The main app's WndProc sets the selection for 0 to 2 and takes 3 and 4 as an install
        /// report. The onboarding tour's own names share those values: a Baffin-only or
        /// Spotlight-only setup reports that install, receivers without a device (Presenter) select
        /// Spotlight, and Unknown selects nothing.
        /// </summary>
        public enum DeviceTypeSelected : int
        {
            None = 0,
            Baffin = 1,
            Spotlight = 2,
            BaffinInstalled = 3,
            SpotlightInstalled = 4,
            DeviceUnknown = 5,
            UsbBaffin = 6,
            UsbHyperion = 7,
            DeviceNone = None,
            Unknown = None,
            Presenter = Spotlight,
            BaffinOnly = BaffinInstalled,
            SpotlightOnly = SpotlightInstalled,
        }

        /// <summary>
        /// The main app marks its window with this GWL_USERDATA value (MainWindow_Loaded).
        /// </summary>
        public const long UI_WINDOW_USERDATA = 0x54321;
        private const int GWL_USERDATA = -21;
        public const string GlobalShutdownEventName = @"Global\LPresenterManagerGlobal-{823931F7-452F-4644-8F71-5E1234403424}";

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        /// <summary>
        /// The top-level window that carries the main app's mark, or IntPtr.Zero when the main app
        /// has no window.
        /// </summary>
        public static IntPtr GetUIWindowHandle()
        {
            IntPtr found = IntPtr.Zero;
            EnumWindows((hWnd, lParam) =>
            {
                long userData = (IntPtr.Size == 8) ? (long)GetWindowLongPtr64(hWnd, GWL_USERDATA) : GetWindowLong32(hWnd, GWL_USERDATA);
                if (userData == UI_WINDOW_USERDATA)
                {
                    found = hWnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return found;
        }

        /// <summary>
        /// Signals the event that the onboarding tour and the main app wait on to shut down. When
        /// no process has made it, nobody waits and nothing is signalled.
        /// </summary>
        public static void SendGlobalShutdownEvent()
        {
            EventWaitHandle shutdownEvent;
            if (EventWaitHandle.TryOpenExisting(GlobalShutdownEventName, out shutdownEvent))
            {
                using (shutdownEvent)
                {
                    shutdownEvent.Set();
                }
            }
        }
    }
}
