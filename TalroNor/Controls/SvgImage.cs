/*
 * Declares two bindable properties, an SVG resource name and a tint colour, that XAML can set,
 * bind or style; the class itself adds no content or drawing.
 */
using Xamarin.Forms;

namespace TalroNor.Controls
{
    /// <summary>
    /// An icon from the app's SVG resources, named by ResourceId and tinted with TintColor.
    /// </summary>
    public class SvgImage : ContentView
    {
        /// <summary>
        /// No default value is given, so ResourceId stays null until it is set.
        /// </summary>
        public static readonly BindableProperty ResourceIdProperty =
            BindableProperty.Create(nameof(ResourceId), typeof(string), typeof(SvgImage));

        /// <summary>
        /// An icon left untinted reads as Color.Default, not as a concrete colour.
        /// </summary>
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(SvgImage), Color.Default);

        public string ResourceId
        {
            get => (string)GetValue(ResourceIdProperty);
            set => SetValue(ResourceIdProperty, value);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }
    }
}
