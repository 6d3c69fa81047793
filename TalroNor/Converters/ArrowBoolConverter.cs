using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalroNor.Converters
{
    public class ArrowBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bound to the IsVisible of a section's chevron-down icon: it shows while the section
            // is closed; the chevron-up icon binds the same flag without a converter.
            return !(value is bool expanded && expanded);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: an icon's visibility never flows back to the section flag.
            return null;
        }
    }
}
