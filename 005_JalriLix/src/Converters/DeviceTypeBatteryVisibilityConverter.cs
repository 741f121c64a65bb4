/*
 * Decides whether a battery element is shown, from the selected device type and the arrival event
 * arguments of the connected device. The element is collapsed when no device is selected, when no
 * arrival arguments are bound, or when the arrival's DeviceId is a particular value paired with
 * Spotlight or Baffin. The converter parameter can invert that result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using static TaltaRel.Interop;

namespace JalriLix.Converters
{
    public class DeviceTypeBatteryVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Names the accepted converter parameter strings; Inverted flips the computed visibility.
        /// </summary>
        private enum Parameters
        {
            Normal,
            Inverted
        };

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var deviceType = DeviceTypeSelected.DeviceUnknown;
            var batteryStatus = -1;
            var visibility = true;
            var deviceArrivedEventArgs = (TaltaRel.DeviceArrivedEventArgs)null;

            var parameters = Parameters.Normal;

            if (values[0] != null)
            {
                deviceType = (DeviceTypeSelected)values[0];
            }

            if (values[1] != null)
            {
                batteryStatus = (int)values[1];
            }

            if (values[2] != null)
            {
                deviceArrivedEventArgs = (TaltaRel.DeviceArrivedEventArgs)values[2];
            }

            if (parameter != null)
            {
                // Enum.Parse needs the string to name a Parameters member exactly, such as
                // "Inverted".
                parameters = (Parameters)Enum.Parse(typeof(Parameters), (string)parameter);
            }

            // Will result in collapsed visibility.
            if (deviceType == DeviceTypeSelected.DeviceNone)
            {
                visibility = false;
            }
            else if (deviceArrivedEventArgs == null)
            {
                visibility = false;
            }
            else if (((deviceType == DeviceTypeSelected.Spotlight) && (deviceArrivedEventArgs.DeviceId == 439557u)) ||
                     ((deviceType == DeviceTypeSelected.Baffin) && (deviceArrivedEventArgs.DeviceId == 439555u)))
            {
                visibility = false;
            }

            if (parameters == Parameters.Inverted)
            {
                visibility = !visibility;
            }

            return visibility ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
