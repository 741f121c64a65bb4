/*
 * Chooses the settings header text from the selected device type in values[0] and an integer mode
 * in values[1]. Baffin gives the R500S header when the mode is 2 or 3 and the Baffin header
 * otherwise. Spotlight gives its own header, and any other type or a null type falls back to the
 * no-device header.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using JalriLix.Properties;

namespace JalriLix.Converters
{
    public class SettingsHeaderTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var baffinMode = 0;

            // A null mode reads as 0, so a Baffin selection then shows the Baffin header.
            if (values[1] != null)
            {
                baffinMode = (int) values[1];
            }

            if (values[0] != null)
            {
                if ((TaltaRel.Interop.DeviceTypeSelected)values[0] == TaltaRel.Interop.DeviceTypeSelected.Baffin)
                {
                    if ((baffinMode == 2) || (baffinMode == 3))
                    {
                        return Resources.R500S_SettingsHeader;
                    }
                    return Resources.Baffin_SettingsHeader;
                }

                if ((TaltaRel.Interop.DeviceTypeSelected)values[0] == TaltaRel.Interop.DeviceTypeSelected.Spotlight)
                {
                    return Resources.Spotlight_SettingsHeader;
                }

                return Resources.NoDevice_AdvancedSettingsHeader;
            }

            return Resources.NoDevice_AdvancedSettingsHeader;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
