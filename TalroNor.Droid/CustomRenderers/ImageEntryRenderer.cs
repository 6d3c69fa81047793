/*
 * Renders the ImageEntry control on Android as a date picker, since this renderer derives from
 * DatePickerRenderer. On first attach it turns off the scroll bars and, when Image is set, puts a
 * scaled image on the left or right of the native text. It then tints the existing background with
 * LineColor. GetDrawable reads the image size from the element field set during that attach.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using TalroNor.CustomRenders;
using CustomRenderers = TalroNor.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidX.Core.Content;

[assembly: ExportRenderer(typeof(ImageEntry), typeof(CustomRenderers.ImageEntryRenderer))]

namespace TalroNor.Droid.CustomRenderers
{
    public class ImageEntryRenderer : DatePickerRenderer
    {
        public ImageEntryRenderer(Context context)
        : base(context)
        {

        }
        /// <summary>
        /// Cached on first attach, before GetDrawable reads ImageWidth and ImageHeight from it.
        /// </summary>
        ImageEntry element;
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // Skips re-attach and detach, so this setup runs once per renderer.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }
            Control.HorizontalScrollBarEnabled = false;
            Control.VerticalScrollBarEnabled = false;

            // A direct cast: an element that is not an ImageEntry throws here.
            element = (ImageEntry)Element;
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
            entry.CompoundDrawablePadding = 25;
            // SrcAtop paints LineColor only where the existing background is opaque. This recolors
            // the underline and keeps its shape.
            Control.Background.SetColorFilter(element.LineColor.ToAndroid(), PorterDuff.Mode.SrcAtop);

        }

        /// <summary>
        /// Loads a drawable resource by name and scales its bitmap to exactly ImageWidth ×
        /// ImageHeight pixels. For example, 24 and 24 give a 24×24 pixel bitmap, unlike the doubled
        /// size in the picker renderer.
        /// </summary>
        BitmapDrawable GetDrawable(string imageEntryImage)
        {

            var resources = Resources;
            int ID = Resources.GetIdentifier(imageEntryImage, "drawable", Context.PackageName);

            var bitmap = ((BitmapDrawable)MainActivity.MainContext.GetDrawable(ID)).Bitmap;
            return new BitmapDrawable(resources, Bitmap.CreateScaledBitmap(bitmap, element.ImageWidth, element.ImageHeight, true));
        }
    }

}
