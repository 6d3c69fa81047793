/*
 * Renders the CalendarEntry control on Android as a borderless number field. Once the native
 * control exists, it gets a transparent background in place of the default underline, a bottom
 * padding of -1 and a digits-only input type.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using TalroNor.Droid.CustomRenderers.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TalroNor.CustomRenders.Calendar.CalendarEntry), typeof(CalendarEntryRenderer))]
namespace TalroNor.Droid.CustomRenderers.Calendar
{
    public class CalendarEntryRenderer : EntryRenderer
    {
        public CalendarEntryRenderer(Context context)
        : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                GradientDrawable gradientDrawable = new GradientDrawable();
                gradientDrawable.SetColor((int)Android.Graphics.Color.Transparent);
                Control.SetBackground(gradientDrawable);
                Control.SetPadding(0, 0, 0, -1);
                // ClassNumber is set with no signed or decimal flags, so the keyboard and field
                // accept plain digits only.
                Control.InputType = InputTypes.ClassNumber;
            }
        }
    }
}
