/*
 * Renders Picker controls on Android and adds an image, colors and a hint for CustomPicker
 * elements. Setup runs only when the renderer first gets an element: the native control loses its
 * background, its vertical padding and its scroll bars. When Image is set, a scaled image drawable
 * goes on the left or right. Colors and the hint are then applied through SetFontSize. Later
 * changes to the font and color properties run SetFontSize again, and a LineColor change runs
 * AddBorderToControl. GetDrawable reads the image size from the element cached at first attach.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using TalroNor.CustomRenders;
using TalroNor.Droid.CustomRenderers;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidX.Core.Content;

[assembly: ExportRenderer(typeof(Picker), typeof(CustomPickerRenderer))]

namespace TalroNor.Droid.CustomRenderers
{
    /// <summary>
    /// Replaces the renderer for every Picker in the app. OnElementChanged casts the element to
    /// CustomPicker; a Picker that is not one gets only the base rendering.
    /// </summary>
    public class CustomPickerRenderer : PickerRenderer
    {
        public CustomPickerRenderer(Context context)
            : base(context)
        {
        }
        /// <summary>
        /// Set on first attach; it stays null when the element is a plain Picker.
        /// </summary>
        CustomPicker element;

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Returns on re-attach or detach, so the native control is configured only the first
            // time an element arrives.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }

            element = Element as CustomPicker;
            if (element == null)
            {
                return;
            }
            Control.Background = null;
            // Keeps the left and right padding and zeroes only the top and bottom padding.
            Control.SetPadding(Control.PaddingLeft, 0, Control.PaddingRight, 0);
            Control.HorizontalScrollBarEnabled = false;
            Control.VerticalScrollBarEnabled = false;
            var entry = Control;

            #region Image
            if (!string.IsNullOrEmpty(element.Image))
            {
                // An alignment other than Left or Right adds no image.
                switch (element.ImageAlignmentPicker)
                {
                    case ImageAlignmentPicker.Left:
                        entry.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(element.Image), null, null, null);
                        break;
                    case ImageAlignmentPicker.Right:
                        entry.SetCompoundDrawablesWithIntrinsicBounds(null, null, GetDrawable(element.Image), null);
                        break;
                }
            }
            #endregion
            // Sets a 25-pixel gap between any compound image and the text, even when no image was
            // added.
            entry.CompoundDrawablePadding = 25;
            if (Control != null)
            {
                this.AddBorderToControl(this.element);
                this.SetFontSize(element);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For a plain Picker, only the base handling runs.
            var view = Element as CustomPicker;
            if (view == null)
            {
                base.OnElementPropertyChanged(sender, e);
                return;
            }

            // Property names are compared as string literals, so they must match the names of the
            // bindable properties exactly.
            if (e.PropertyName == "FontSize" ||
                e.PropertyName == "FontFamily" ||
                e.PropertyName == "TextColor" ||
                e.PropertyName == "TitleColor")
            {
                this.SetFontSize(view);
            }

            if (e.PropertyName == "LineColor")
            {
                this.AddBorderToControl(view);
            }

            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Finds a drawable resource by name in the app package and loads it through
        /// MainActivity.MainContext. It returns a copy scaled to twice the element's ImageWidth and
        /// ImageHeight: for example, 20×16 gives a 40×32 pixel bitmap. The cast requires the
        /// resource to be a bitmap drawable.
        /// </summary>
        BitmapDrawable GetDrawable(string imageEntryImage)
        {
            var resources = Resources;
            int ID = Resources.GetIdentifier(imageEntryImage, "drawable", Context.PackageName);

            BitmapDrawable drawable = (BitmapDrawable)MainActivity.MainContext.GetDrawable(ID);
            var bitmap = drawable.Bitmap;

            return new BitmapDrawable(resources, Bitmap.CreateScaledBitmap(bitmap, element.ImageWidth * 2, element.ImageHeight * 2, true));
        }

        void AddBorderToControl(CustomPicker fromView)
        {
        }

        /// <summary>
        /// Applies TextColor to the text and TitleColor to the hint, and uses Placeholder as the
        /// hint when Placeholder is not blank. No font size or family is set here.
        /// </summary>
        void SetFontSize(CustomPicker view)
        {
            Xamarin.Forms.Color color = view.TextColor;

            this.Control.SetTextColor(color.ToAndroid());

            Xamarin.Forms.Color hintColor = view.TitleColor;

            this.Control.SetHintTextColor(hintColor.ToAndroid());

            if (!string.IsNullOrWhiteSpace(view.Placeholder))
            {
                this.Control.Hint = view.Placeholder ?? "";
            }
        }
    }
}
