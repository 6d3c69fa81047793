/*
 * Renders NullableDatePicker on Android on top of the date picker renderer. On first attach it
 * clears the vertical padding and scroll bars, and adds an unscaled image on the left or right
 * when Image is set. It then either tints the background with LineColor or, when LineColor has no
 * value, replaces the background with a shape that draws nothing. Colors come from
 * SetFontAttributes, and a non-blank PlaceHolder is written into the control's text. After that, a
 * Date or Format change rewrites the formatted date, and a color or font change applies
 * SetFontAttributes again.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using TalroNor.Controls;
using TalroNor.CustomRenders;
using CustomRenderers = TalroNor.Droid.CustomRenderers;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(NullableDatePicker), typeof(CustomRenderers.NullableDatePickerRenderer))]
namespace TalroNor.Droid.CustomRenderers
{
    public class NullableDatePickerRenderer : DatePickerRenderer
    {
        public NullableDatePickerRenderer(Context context)
        : base(context)
        {
        }
        /// <summary>
        /// Cached on first attach; OnElementPropertyChanged casts Element again instead of reading
        /// this field.
        /// </summary>
        NullableDatePicker element;
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // Setup runs only when the renderer first gets an element.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }

            Control.SetPadding(Control.PaddingLeft, 0, Control.PaddingRight, 0);
            Control.HorizontalScrollBarEnabled = false;
            Control.VerticalScrollBarEnabled = false;

            // A direct cast: any other DatePicker type throws here.
            element = (NullableDatePicker)Element;
            #region Image
            var entry = Control;
            if (!string.IsNullOrEmpty(element.Image))
            {
                switch (element.ImageAlignment)
                {
                    case ImageAlignment.Left:
                        entry.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(element.Image), null, null, null);
                        break;
                    case ImageAlignment.Right:
                        entry.SetCompoundDrawablesWithIntrinsicBounds(null, null, GetDrawable(element.Image), null);
                        break;
                }
            }
            // Sets a 25-pixel gap between any image and the text, even when no image was added.
            entry.CompoundDrawablePadding = 25;
            #endregion
            if (element.LineColor.HasValue)
            {
                Control.Background.SetColorFilter(element.LineColor.Value.ToAndroid(), PorterDuff.Mode.SrcAtop);
            }
            SetFontAttributes(element);
            // PlaceHolder becomes the visible text, not the hint. It stays until a Date or Format
            // change calls SetDate, which overwrites it.
            if (!string.IsNullOrWhiteSpace(element.PlaceHolder))
            {
                Control.Text = element.PlaceHolder;
            }
            // When LineColor is null, the whole background is replaced, so no underline is drawn
            // at all.
            if (!element.LineColor.HasValue)
            {
                var shape = new GradientDrawable();
                shape.SetStroke(0, Android.Graphics.Color.Transparent);
                Control.SetBackground(shape);
            }
        }
        /// <summary>
        /// Returns the resource at its own intrinsic size, without scaling or a bitmap cast, so any
        /// drawable resource type works.
        /// </summary>
        Drawable GetDrawable(string NullableDatePickerImage)
        {
            int ID = Resources.GetIdentifier(NullableDatePickerImage, "drawable", Context.PackageName);

            return MainActivity.MainContext.GetDrawable(ID);
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var view = (NullableDatePicker)Element;

            if (e.PropertyName == DatePicker.DateProperty.PropertyName ||
                e.PropertyName == DatePicker.FormatProperty.PropertyName)
            {
                // Keeps the native text in step with the Date and Format values by formatting them
                // again.
                this.SetDate(base.Element.Date);
            }

            if (e.PropertyName == "PlaceholderColor" ||
                e.PropertyName == "TextColor" ||
                e.PropertyName == "FontSize" ||
                e.PropertyName == "FontFamily")
            {
                // SetFontAttributes only applies colors, so a FontSize or FontFamily change has no
                // visible effect here.
                this.SetFontAttributes(view);
            }

        }

        /// <summary>
        /// Writes the date using Element.Format as the native text, then assigns the same date back
        /// to Element.Date. A bindable property set to its current value raises no change, so this
        /// does not trigger OnElementPropertyChanged again.
        /// </summary>
        void SetDate(DateTime date)
        {
            base.Control.Text = date.ToString(Element.Format);
            Element.Date = date;
        }

        /// <summary>
        /// Each color is applied only when it has a value. A null leaves the control's current
        /// color in place, so clearing a color back to null does not restore the default.
        /// </summary>
        void SetFontAttributes(NullableDatePicker view)
        {
            if (view.TextColor.HasValue)
            {
                var color = view.TextColor.Value;
                this.Control.SetTextColor(color.ToAndroid());
            }

            if (view.PlaceholderColor.HasValue)
            {
                var hintColor = view.PlaceholderColor.Value;
                this.Control.SetHintTextColor(hintColor.ToAndroid());
            }
        }
    }
}
