/*
 * Shows certificates in two tab lists, both given the same certificate item template at
 * construction. When the tab strip's selected index changes, the bound view model's tab command
 * runs and then the tabs are restyled.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using Xamarin.Essentials;
using TalroNor.Helpers;
using Xamarin.Forms.PlatformConfiguration;
using TalroNor.ViewModels;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailableCetificates : ContentPage
    {
        public AvailableCetificates()
        {
            try
            {
                InitializeComponent();
                collection1.ItemTemplate = CreateCertificateTemplate();
                // The XAML's template for this list binds members a certificate does not have;
                // both tabs show the certificate card.
                certificatesList.ItemTemplate = CreateCertificateTemplate();

                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            }
            catch (Exception)
            {
            }

        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page is not popped.
            return true;
        }
        private void ribbonViews_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other tab-strip property changes are ignored, and a null e also skips this branch.
            if (e?.PropertyName == "SelectedItemIndex")
            {
                try
                {
                    // The command runs only when this view model is bound and CanExecute allows
                    // it; restyling happens either way.
                    if (BindingContext is AvailableCertificatesViewModel ObjListing && ObjListing.TabIndexChangedCommand.CanExecute())
                    {
                        ObjListing.TabIndexChangedCommand.Execute();
                    }
                    ribbonViews.ValidateTabStyle();
                }
                catch (Exception ex)
                {
                    // Failures from the command or the restyling are reported here, not rethrown.
                    AnalyticsSender.SendException(ex);

                }
            }
        }
    }
}
