/*
 * Declares an image alignment enum and a Picker subclass that only adds bindable properties: a
 * placeholder, an image name, the image's side and its width and height. No change callbacks are
 * attached, so these properties only hold values; any visible effect depends on code that reads
 * them.
 */
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    /// <summary>
    /// Chooses which side of the picker the image goes on; the property defaults to Right.
    /// </summary>
    public enum ImageAlignmentPicker { Left, Right }

    /// <summary>
    /// Picker with a placeholder and an image (a drawable name, its size and side) for platform
    /// renderers to draw.
    /// </summary>
    public class CustomPicker : Picker
    {
        /// <summary>
        /// Has no default, so a picker without one has a null placeholder.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomPicker));
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker));
        public static readonly BindableProperty ImageAlignmentPickerProperty = BindableProperty.Create(nameof(ImageAlignmentPicker), typeof(ImageAlignmentPicker), typeof(CustomPicker), ImageAlignmentPicker.Right);
        /// <summary>
        /// Width and height both default to zero; what a zero size means is left to the code that
        /// reads it.
        /// </summary>
        public static readonly BindableProperty ImageWidthProperty = BindableProperty.Create(nameof(ImageWidth), typeof(int), typeof(CustomPicker), 0);
        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create(nameof(ImageHeight), typeof(int), typeof(CustomPicker), 0);

        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public string Image { get => (string)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
        public ImageAlignmentPicker ImageAlignmentPicker { get => (ImageAlignmentPicker)GetValue(ImageAlignmentPickerProperty); set => SetValue(ImageAlignmentPickerProperty, value); }
        public int ImageWidth { get => (int)GetValue(ImageWidthProperty); set => SetValue(ImageWidthProperty, value); }
        public int ImageHeight { get => (int)GetValue(ImageHeightProperty); set => SetValue(ImageHeightProperty, value); }
    }
}
