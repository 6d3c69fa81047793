/*
 * Hosts a purchase web view; when a navigation targets a path ending in /success.html, it hides
 * the page content and tells the bound CompletePurchaseViewModel, if any, to complete the
 * purchase.
 */
using Xamarin.Forms;
using System;
using TalroNor.ViewModels.BuyCertificates;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace TalroNor.Views.BuyCertificates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CompletePurchaseWeb : ContentPage
	{
		public CompletePurchaseWeb ()
		{
			InitializeComponent ();
			On<iOS>().SetUseSafeArea(true);
			PurchaseWebView.Navigating += PurchaseWebView_Navigating;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
			// Dividing pixel height by density gives the grid the screen height in
			// device-independent units.
			mainGrid.HeightRequest = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
        }

        private void PurchaseWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (IsSuccessPage(e.Url))
            {
                MainContentPage.IsVisible = false;
                (BindingContext as CompletePurchaseViewModel)?.CompletePurchase();
            }
        }

        private static bool IsSuccessPage(string url)
        {
            // Null, empty or relative URLs never count as success.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return false;
            // Only the path is compared, ignoring case, so a query string such as "?id=5" still
            // matches.
            return uri.AbsolutePath.EndsWith("/success.html", StringComparison.OrdinalIgnoreCase);
        }
    }
}
