/*
 * Renders MaterialFrame on Android on top of the AppCompat frame renderer. On attach, on every
 * draw and on each Elevation change, UpdateElevation gives the native control a new
 * StateListAnimator that has no states, which replaces any state-driven animation. Draw wraps the
 * base draw and this update in a try block that writes any exception to the console instead of
 * throwing it.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics.Drawables;
using TalroNor.Controls;
using TalroNor.Droid.CustomRenderers;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using XF = Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MaterialFrame), typeof(MaterialFrameRenderer))]

namespace TalroNor.Droid.CustomRenderers
{
    public class MaterialFrameRenderer : FrameRenderer
    {
        public MaterialFrameRenderer(Context ctx) : base(ctx)
        {
        }

        public override void Draw(Android.Graphics.Canvas canvas)
        {
            try
            {
                base.Draw(canvas);

                // This runs on every draw, so a new animator object is created each time the frame
                // is drawn.
                UpdateElevation();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        protected override void OnElementChanged(XF.ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            // Returns on detach, so the Control settings are applied only when a new element
            // arrives.
            if (e.NewElement == null)
            {
                return;
            }
            ((Android.Views.View)Control).HorizontalScrollBarEnabled = false;
            ((Android.Views.View)Control).VerticalScrollBarEnabled = false;

            UpdateElevation();
        }

        void UpdateElevation()
        {
            var frame = (MaterialFrame)Element;

            Control.StateListAnimator = new StateListAnimator();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == "Elevation")
            {
                UpdateElevation();
            }
        }
    }
}
