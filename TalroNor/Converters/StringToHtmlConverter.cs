/*
 * Wraps a bound string in an HtmlWebViewSource so a Xamarin.Forms WebView renders it as HTML.
 */
using TalroNor.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalroNor.Converters
{
    public class StringToHtmlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value casts to a null Html, but any non-string value throws
                // InvalidCastException.
                var description = (string)value;
                return new HtmlWebViewSource() { Html = description };
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
                // Rethrows after reporting, keeping the original stack trace.
                throw;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
