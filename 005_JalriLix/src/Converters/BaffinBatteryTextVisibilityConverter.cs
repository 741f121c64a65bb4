/*
 * Multi-binding converter that collapses a battery text element only when a Baffin device is
 * selected and its battery status is anything other than BaffinEmpty; every other combination
 * shows it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using JalriLix.Controls;

namespace JalriLix.Converters
{
    public class BaffinBatteryTextVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = true;
            var deviceType = TaltaRel.Interop.DeviceTypeSelected.DeviceNone;
            var status = BatteryStatusUi.Unknown;

            // Null inputs keep the defaults DeviceNone and Unknown, which fall through to Visible.
            if (values[0] != null)
            {
                deviceType = (TaltaRel.Interop.DeviceTypeSelected)values[0];
            }

            if (values[1] != null)
            {
                status = (BatteryStatusUi)values[1];
            }

            // For example, Baffin with Unknown status gives Collapsed, while Baffin with
            // BaffinEmpty gives Visible.
            if ((deviceType == TaltaRel.Interop.DeviceTypeSelected.Baffin) && (status != BatteryStatusUi.BaffinEmpty))
            {
                visibility = false;
            }

            return visibility ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
