/*
 * Shows a page that hands mailto and tel navigations to the system launcher and ignores the back
 * button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalroNor.Views.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaticContentPage : ContentPage
    {
        public StaticContentPage()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the back button never leaves this
            // page.
            return true;
        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith("mailto:") || e.Url.StartsWith("tel:"))
            {
                Launcher.TryOpenAsync(e.Url);
                // Cancelling stops the web view from loading these links itself, and the
                // launcher's result is not awaited.
                e.Cancel = true;
            }
        }
    }
}
