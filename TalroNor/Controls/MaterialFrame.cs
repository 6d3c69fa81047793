/*
 * Extends Frame with five bindable shadow settings so they can be set from XAML or bindings.
 * Nothing in this class reads them. It only stores them and returns the declared defaults until a
 * value is set.
 */
using Xamarin.Forms;

namespace TalroNor.Controls
{
    public class MaterialFrame : Frame
    {
        /// <summary>
        /// Elevation defaults to 4. The default must be a float literal, because the getter unboxes
        /// the stored value as float.
        /// </summary>
        public static readonly BindableProperty ElevationProperty =
           BindableProperty.Create(nameof(Elevation), typeof(float), typeof(MaterialFrame), 4.0f);

        public float Elevation
        {
            get => (float)GetValue(ElevationProperty);
            set => SetValue(ElevationProperty, value);
        }

        /// <summary>
        /// Shadow height and shadow width both default to 1.
        /// </summary>
        public static readonly BindableProperty ShadowHeightProperty =
            BindableProperty.Create(nameof(ShadowHeight), typeof(float), typeof(MaterialFrame), 1.0f);

        public float ShadowHeight
        {
            get => (float)GetValue(ShadowHeightProperty);
            set => SetValue(ShadowHeightProperty, value);
        }

        public static readonly BindableProperty ShadowWidthProperty =
            BindableProperty.Create(nameof(ShadowWidth), typeof(float), typeof(MaterialFrame), 1.0f);

        public float ShadowWidth
        {
            get => (float)GetValue(ShadowWidthProperty);
            set => SetValue(ShadowWidthProperty, value);
        }

        /// <summary>
        /// The shadow is gray unless another colour is set.
        /// </summary>
        public static readonly BindableProperty ShadowColorProperty =
            BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(MaterialFrame), Color.Gray);

        public Color ShadowColor
        {
            get => (Color)GetValue(ShadowColorProperty);
            set => SetValue(ShadowColorProperty, value);
        }

        /// <summary>
        /// Shadow opacity defaults to 0.8.
        /// </summary>
        public static readonly BindableProperty ShadowOpacityProperty =
            BindableProperty.Create(nameof(ShadowOpacity), typeof(float), typeof(MaterialFrame), 0.8f);

        public float ShadowOpacity
        {
            get => (float)GetValue(ShadowOpacityProperty);
            set => SetValue(ShadowOpacityProperty, value);
        }
    }
}
