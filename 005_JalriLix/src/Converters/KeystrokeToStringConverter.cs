using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace JalriLix.Converters
{
    /// <summary>
    /// Turns a keystroke, given as virtual-key codes (a list, or text such as "17,65"), into the
    /// key names joined by " + ", so [17, 65] gives "LeftCtrl + A".
    /// </summary>
    public class KeystrokeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<int> keys = value as IEnumerable<int>;
            if (value is string)
            {
                keys = ((string)value).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);
            }
            if (keys == null)
            {
                return string.Empty;
            }
            return string.Join(" + ", keys.Select(k => KeyInterop.KeyFromVirtualKey(k).ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
