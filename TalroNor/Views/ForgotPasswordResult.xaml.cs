/*
 * Builds a XAML page whose content stays inside the iOS safe area, logging any setup failure to
 * the console instead of throwing it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;


namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordResult : ContentPage
    {
        public ForgotPasswordResult()
        {
            try
            {
                InitializeComponent();

                On<iOS>().SetUseSafeArea(true);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the page is still constructed, possibly without
                // its layout.
                Console.WriteLine(ex);
            }
        }
    }
}
