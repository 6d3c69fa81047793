/*
 * Hosts a web view whose back and forward buttons step through its history only when a step
 * exists, and hands mailto and tel links to the device instead of loading them.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaticContentPageIOS : ContentPage
    {
        public StaticContentPageIOS()
        {
            InitializeComponent();
            // Insets the page so iOS system areas do not cover its content.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        public void OnBackButtonTapped (object sender, EventArgs args)
        {
            if (appWebView.CanGoBack)
            {
                appWebView.GoBack();
            }
        }

        public void OnNextButtonTapped(object sender, EventArgs args)
        {
            if (appWebView.CanGoForward)
            {
                appWebView.GoForward();
            }
        }

        private async void appWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith("mailto:") || e.Url.StartsWith("tel:"))
            {
                // Cancel the load first, then open the link in whatever app handles the scheme;
                // the result of TryOpenAsync is ignored.
                e.Cancel = true;

                await Launcher.TryOpenAsync(e.Url);
            }
        }
    }
}
