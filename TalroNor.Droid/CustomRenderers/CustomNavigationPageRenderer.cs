/*
 * Lays out a CustomNavigationPage on Android by hand. The base layout runs while the page's
 * IgnoreLayoutChange flag is raised. Then the bar text color and a fixed height request of 1000
 * are set, and the page's container area is set to the full renderer size in device-independent
 * units. Every child except the toolbar is then laid out over the rectangle from the top-left
 * corner to (r, b), so those children overlap the toolbar.
 */
using Android.Content;
using TalroNor.Droid.CustomRenderers;
using TalroNor.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TalroNor.Droid.CustomRenderers
{
    public class CustomNavigationPageRenderer : Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer
    {
        public CustomNavigationPageRenderer(Context context) : base(context)
        {
        }

        IPageController PageController => Element;
        /// <summary>
        /// The as-cast gives null for any other page type, and OnLayout uses this value without a
        /// check. This renderer therefore needs a CustomNavigationPage element.
        /// </summary>
        CustomNavigationPage CustomNavigationPage => this.Element as CustomNavigationPage;

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // The flag is raised only while base.OnLayout runs and is cleared right after it. What
            // the flag suppresses is decided inside CustomNavigationPage.
            CustomNavigationPage.IgnoreLayoutChange = true;
            base.OnLayout(changed, l, t, r, b);
            CustomNavigationPage.IgnoreLayoutChange = false;

            ((Xamarin.Forms.NavigationPage)CustomNavigationPage).BarTextColor = Xamarin.Forms.Color.FromHex("#516181");
            ((Xamarin.Forms.NavigationPage)CustomNavigationPage).CurrentPage.HeightRequest = 1000;
            var context = Context;
            var width = r - l;
            var height = b - t;
            // FromPixels divides by the screen density. For example, at density 2.0 a 1080×1920
            // pixel layout gives a container area of 540×960.
            PageController.ContainerArea = new Rectangle(0, 0, context.FromPixels(width), context.FromPixels(height));
            for (var i = 0; i < ChildCount; i++)
            {
                var view = GetChildAt(i);
                // The toolbar keeps the position the base layout gave it.
                if (!(view is AndroidX.AppCompat.Widget.Toolbar))
                {
                    view.Layout(0, 0, r, b);
                }
            }
        }
    }
}
