using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalroNor.Converters
{
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True when the bound enum value is the one this radio button stands for (the parameter).
            return value != null && value.Equals(parameter);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the radio button being checked writes its value; one being unchecked leaves it.
            return value is bool isChecked && isChecked ? parameter : Binding.DoNothing;
        }
    }
}
