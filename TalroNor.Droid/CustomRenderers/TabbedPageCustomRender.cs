/*
 * Collapses the bottom tab bar of a tabbed page on Android. After the base renderer builds its
 * views, HideBottomNavBar searches the direct children and their children, two levels deep only.
 * It sets the height of each BottomNavigationView it finds to 0. The bar stays in the view tree
 * with no height.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using TalroNor.Droid.CustomRenderers;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms.Platform.Android;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms;
using ViewGroup = Android.Views.ViewGroup;

namespace TalroNor.Droid.CustomRenderers
{
    public class TabbedPageCustomRender : TabbedPageRenderer
    {
        public TabbedPageCustomRender(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            // Runs after base.OnElementChanged so the views built by the base renderer are in
            // place to be searched.
            this.HideBottomNavBar();
        }

        private void HideBottomNavBar()
        {
            for (int i = 0; i <= ViewGroup.ChildCount - 1; i++)
            {
                var childView = ViewGroup.GetChildAt(i) as ViewGroup;
                if (childView != null)
                {
                    for (int j = 0; j <= childView.ChildCount - 1; j++)
                    {
                        var bottomNavigationView = childView.GetChildAt(j) as BottomNavigationView;
                        if (bottomNavigationView != null)
                        {
                            var layoutParams = bottomNavigationView.LayoutParameters;
                            // The height is set to 0 pixels. Assigning LayoutParameters again
                            // makes Android request a new layout with that height.
                            layoutParams.Height = 0;
                            bottomNavigationView.LayoutParameters = layoutParams;
                        }
                    }
                }
            }
        }
    }
}
