/*
 * Lets XAML name a resource key and receive that key's text from TextResources in the current UI
 * culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Resources
{
    /// <summary>
    /// Text is the content property, so the key can be written as the markup's only argument.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A key missing from TextResources shows as the key itself.
            if (Text == null)
                return string.Empty;
            // CurrentUICulture picks the language, and ResourceManager falls back to the neutral
            // resources.
            return TextResources.ResourceManager.GetString(Text, CultureInfo.CurrentUICulture) ?? Text;
        }
    }
}
