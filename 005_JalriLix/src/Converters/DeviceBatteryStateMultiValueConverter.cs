/*
 * Picks the battery message text for a multi-binding from two inputs: the paired-device count in
 * values[0], parsed from its string form, and the selected device type in values[1]. Spotlight and
 * Baffin selections get the disconnected message whatever the count; otherwise the count chooses
 * between the no-devices, two-devices and disconnected resources.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JalriLix.Properties;

using DeviceTypeSelected = TaltaRel.Interop.DeviceTypeSelected;


namespace JalriLix.Converters
{
    public class DeviceBatteryStateMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var numberOfDevicesPaired = 0;
            var deviceType = DeviceTypeSelected.DeviceNone;

            // Text that does not parse as an integer leaves the count at 0, so it reads as no
            // devices.
            var parsed = int.TryParse(values[0].ToString(), out numberOfDevicesPaired);

            if (!parsed)
            {
                numberOfDevicesPaired = 0;
            }

            if (values[1] != null)
            {
                deviceType = (DeviceTypeSelected)values[1];
            }

            if ((deviceType == DeviceTypeSelected.Spotlight) || (deviceType == DeviceTypeSelected.Baffin))
            {
                return Resources.Battery_Disconnected;
            }

            switch (numberOfDevicesPaired)
            {
                case 0:
                    return Resources.Battery_NoDevices;
                // One device and three or more share the disconnected text.
                case 1:
                    return Resources.Battery_Disconnected;
                case 2:
                    return Resources.Battery_TwoDevices;
                default:
                    return Resources.Battery_Disconnected;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
