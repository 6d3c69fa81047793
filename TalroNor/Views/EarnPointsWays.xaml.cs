/*
 * Builds the page from compiled XAML, keeps iOS content inside the safe area, hides the navigation
 * bar and blocks the hardware back button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EarnPointsWays : ContentPage
    {
        public EarnPointsWays()
        {
            // Any setup exception is only written to the console, so the page is still created.
            try
            {
                InitializeComponent();

                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the back button never pops this page.
            return true;
        }
    }
}
