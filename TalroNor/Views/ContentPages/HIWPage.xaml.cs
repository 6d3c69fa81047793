/*
 * Shows a XAML-built page that keeps content inside the iOS safe area, hides the navigation bar,
 * and blocks the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HIWPage : ContentPage
    {
        public HIWPage()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
