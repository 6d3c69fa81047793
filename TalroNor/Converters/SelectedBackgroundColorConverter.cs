using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalroNor.Converters
{
    public class SelectedBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An open FAQ question gets the light nude background, a closed one stays white.
            return Application.Current.Resources[value is bool selected && selected ? "Nude1" : "White"];
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: a colour never flows back to the bound flag.
            return null;
        }
    }
}
