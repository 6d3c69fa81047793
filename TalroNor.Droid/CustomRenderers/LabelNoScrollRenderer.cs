/*
 * Replaces the renderer for every Label in the app and turns off the native text view's horizontal
 * and vertical scroll bars each time the element changes.
 */
using Android.Content;
using TalroNor.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(LabelNoScrollRenderer))]
namespace TalroNor.Droid.CustomRenderers
{
    public class LabelNoScrollRenderer : LabelRenderer
    {
        public LabelNoScrollRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            Control.HorizontalScrollBarEnabled = false;
            Control.VerticalScrollBarEnabled = false;
        }
    }
}
