/*
 * Builds the XAML-compiled login page and, on iOS, keeps its layout inside the device's safe area.
 */
using System;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
			try
			{
            InitializeComponent();

            (On<Xamarin.Forms.PlatformConfiguration.iOS>()).SetUseSafeArea(true);
			}
            catch (System.Exception e)
            {
                // Setup failures are only logged, so the page is still constructed, possibly
                // without its XAML content or safe-area setting.
                Console.WriteLine(e);
            }
        }


    }
}
