using TalroNor.CORE.Commons;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalroNor.Converters
{
    public class CertificateStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bound to the IsVisible of the overlay that fades a certificate card: true for every
            // status but ACTIVE (a missing status included).
            return !string.Equals(value as string, CertificateStatusValues.Active, StringComparison.OrdinalIgnoreCase);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: the overlay's visibility never flows back to the status.
            return null;
        }
    }
}
