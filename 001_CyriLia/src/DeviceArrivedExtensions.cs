/*
 * Small predicates the onboarding states use to read a device event: connection state, the
 * Charging and Charged battery statuses, and a critical-battery test.
 */
using TaltaRel;

namespace CyriLia
{
    internal static class DeviceArrivedExtensions
    {
        public static bool IsConnected(this DeviceArrivedEventArgs args)
        {
            return args.ConnectivityStatus == true;
        }

        public static bool IsCharging(this DeviceArrivedEventArgs args)
        {
            return args.BatteryStatus == FenleRix.IPC.Types.BatteryStatus.Charging;
        }

        public static bool IsCharged(this DeviceArrivedEventArgs args)
        {
            return args.BatteryStatus == FenleRix.IPC.Types.BatteryStatus.Charged;
        }

        public static bool HasBatteryCritical(this DeviceArrivedEventArgs args)
        {
            // Critical means a charge level of 5 or less, so 5 counts and 6 does not.
            return args.ChargeLevel <= 5;
        }
    }
}
