/*
 * Replaces the renderer for every DatePicker in the app and strips its native chrome when the
 * renderer first gets an element. The margins and paddings of both the native control and the
 * renderer view are zeroed, and the background becomes a shape with no fill and a zero-width
 * stroke.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using TalroNor.CustomRenders;
using TalroNor.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidX.Core.Content;

[assembly: ExportRenderer(typeof(DatePicker), typeof(CustomDatePickerRenderer))]
namespace TalroNor.Droid.CustomRenderers
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        public CustomDatePickerRenderer(Context context)
        : base(context)
        {
        }
       
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // Setup runs only on first attach, so a renderer reused for another element keeps
            // these settings.
            if (e.OldElement == null)
            {
                Control.Background = null;
                // The control's current layout params are copied, so only the margins change. The
                // same object is then given to both this view and the control.
                var lp = new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                lp.SetMargins(0, 0, 0, 0);
                LayoutParameters = lp;
                Control.LayoutParameters = lp;
                Control.SetPadding(0, 0, 0, 0);
                this.SetPadding(0, 0, 0, 0);

                // A GradientDrawable with no color set and a stroke of width 0 draws nothing, so
                // the control shows no border or underline.
                GradientDrawable shape = new GradientDrawable();
                shape.SetStroke(0, Android.Graphics.Color.Transparent);
                Control.SetBackground(shape);

            }
        }
    }
}
