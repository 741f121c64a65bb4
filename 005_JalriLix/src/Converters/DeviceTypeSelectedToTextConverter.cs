using System;
using System.Globalization;
using System.Windows.Data;
using JalriLix.Properties;
using static TaltaRel.Interop;

namespace JalriLix.Converters
{
    /// <summary>
    /// Values: [0] device type, [1] the Baffin model id ([2], the active device, is not read). Gives the name of
    /// the presenter type, led by a space so that it can follow a sentence; empty for any other
    /// type.
    /// </summary>
    public class DeviceTypeSelectedToTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var modelId = values[1] != null ? (int)values[1] : 0;

            if (values[0] != null && (DeviceTypeSelected)values[0] == DeviceTypeSelected.Baffin)
            {
                // Model ids 2 and 3 are the R500S, as for the settings header.
                return " " + ((modelId == 2 || modelId == 3) ? Resources.R500S : Resources.Baffin);
            }

            if (values[0] != null && (DeviceTypeSelected)values[0] == DeviceTypeSelected.Spotlight)
            {
                return " " + Resources.Spotlight;
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
