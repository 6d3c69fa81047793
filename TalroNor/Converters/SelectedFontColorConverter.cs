using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalroNor.Converters
{
    public class SelectedFontColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An open FAQ question is written in the primary blue, a closed one in slate.
            return Application.Current.Resources[value is bool selected && selected ? "PrimaryBlue" : "Slate"];
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: a colour never flows back to the bound flag.
            return null;
        }
    }
}
