/*
 * Code-behind for a certificate amount picker: a selection change asks the bound purchase view
 * model to recount cart items, and the picker title is cleared on focus on Android and reset to a
 * resource placeholder on unfocus.
 */
using System;
using TalroNor.ViewModels.BuyCertificates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.BuyCertificates
{
    public partial class SelectCertificatesView : ContentView
    {
        public SelectCertificatesView()
        {
            InitializeComponent();
        }

        private async void CertificateAmountPckrOnSelectedIndexChanged(object sender, EventArgs e)
        {
            // With any other or null binding context, the change is ignored.
            if (BindingContext is PurchaseCertsViewModel certVM)
            {
                await certVM.UpdateTotalCartItems();
            }
        }

        void CertificateAmountPckr_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                CertificateAmountPckr.Title = string.Empty;
            }
        }

        void CertificateAmountPckr_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // Runs on every platform, not only Android.
            CertificateAmountPckr.Title = TalroNor.Resources.TextResources.DefaultCertificateAmountPlaceHolder;
        }
    }
}
