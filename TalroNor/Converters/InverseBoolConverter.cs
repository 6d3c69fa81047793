using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalroNor.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value counts as false, so it yields true.
            return !(value is bool flag && flag);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Two-way bindings (a check box bound to the opposite flag) invert on the way back too.
            return !(value is bool flag && flag);
        }
    }
}
