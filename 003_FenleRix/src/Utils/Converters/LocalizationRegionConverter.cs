using FenleRix.Util;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Utils.Converters
{
    /// <summary>
    /// Localizes a web page address given as the parameter: "{0}" in it becomes the culture code in
    /// lower case, e.g. "en-us". An address without "{0}" comes back unchanged.
    /// </summary>
    public class LocalizationRegionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return String.Format((string)parameter, CultureHelper.Instance.CultureObject.FullNameCode.ToLowerInvariant());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
