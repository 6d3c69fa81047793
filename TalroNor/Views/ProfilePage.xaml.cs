/*
 * Gives a page two bindable delegates through which a bound source can ask it to scroll its
 * templated scroll view to the bottom and toggle its enabled state, or re-enable it. The
 * constructor assigns both delegates, and two-way binding can push them back to a bound source.
 * Both methods find the scroll view by name in the page's control template.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// Registered under the name "ScrollToBottomAndDisable", which differs from the CLR
        /// property name.
        /// </summary>
        public static readonly BindableProperty ScrollToBottomProperty = BindableProperty.Create(
            "ScrollToBottomAndDisable",
            typeof(Action),
            typeof(ProfilePage),
            null,
            BindingMode.TwoWay);

        public Action ScrollToBottomAction
        {
            get { return (Action)GetValue(ScrollToBottomProperty); }
            set
            {
                SetValue(ScrollToBottomProperty, value);
            }
        }

        public static readonly BindableProperty EnableScrollProperty = BindableProperty.Create(
           "EnableScroll",
           typeof(Action),
           typeof(ProfilePage),
           null,
           BindingMode.TwoWay);

        public Action EnableScrollAction
        {
            get { return (Action)GetValue(EnableScrollProperty); }
            set
            {
                SetValue(EnableScrollProperty, value);
            }
        }

        public ProfilePage()
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            // Two-way mode lets these assignments reach a bound source so it can call the page's
            // private methods.
            ScrollToBottomAction = ScrollToBottomAndDisable;
            EnableScrollAction = EnableScroll;
        }

        private void ScrollToBottomAndDisable()
        {
            // Looks the element up by name in the control template, so nothing is found before a
            // template is applied.
            var scrollView = GetTemplateChild("MainTemplateScrollVw");

            if (scrollView != null)
            {
                var mainTemplateScrollView = scrollView as ScrollView;
                // The scroll is queued on the main thread, so the IsEnabled change below runs
                // before it. With Height 600, the target offset is 1100.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await mainTemplateScrollView?.ScrollToAsync(0, mainTemplateScrollView.Height + 500,
                        true);
                });

                // This toggles the state rather than always disabling, so a second call re-enables
                // the view.
                mainTemplateScrollView.IsEnabled = !mainTemplateScrollView.IsEnabled;
            }
        }

        private void EnableScroll()
        {
            var scrollView = GetTemplateChild("MainTemplateScrollVw");

            if (scrollView != null)
            {
                var mainTemplateScrollView = scrollView as ScrollView;
                mainTemplateScrollView.IsEnabled = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page is not popped.
            return true;
        }
    }
}
