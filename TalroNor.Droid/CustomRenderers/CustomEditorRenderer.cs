/*
 * Replaces the renderer for every Editor in the app. When the native control exists, its
 * background becomes a transparent shape, which drops the default underline, and its input type is
 * set to ask for no keyboard suggestions.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using TalroNor.CustomRenders;
using CustomRenderers = TalroNor.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidX.Core.Content;

[assembly: ExportRenderer(typeof(Editor), typeof(CustomRenderers.CustomEditorRenderer))]
namespace TalroNor.Droid.CustomRenderers
{
    public class CustomEditorRenderer : EditorRenderer
    {
        public CustomEditorRenderer(Context context)
        : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                GradientDrawable gradientDrawable = new GradientDrawable();
                gradientDrawable.SetColor((int)Android.Graphics.Color.Transparent);

                Control.SetBackground(gradientDrawable);

                // SetRawInputType sets the whole input type to this single flag, with no text
                // class bits added.
                Control.SetRawInputType(InputTypes.TextFlagNoSuggestions);
            }
        }
    }

}
