/*
 * Shows a popup reporting a redeem result, setting its title and icon from the success flag. Each
 * button closes the popup before running its own optional callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemResult : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Either callback may be null, and a null one is skipped when its button is clicked.
        /// </summary>
        Action _acceptAction;
        Action _cancelAction;

		public RedeemResult(bool success, Action acceptAction, string message = "", Action cancelAction = null)
		{
			InitializeComponent();

            _acceptAction = acceptAction;
            _cancelAction = cancelAction;

            TitleLabel.Text = success ? TalroNor.Resources.TextResources.Success.ToUpper() : TalroNor.Resources.TextResources.Warning.ToUpper();
            // A null or empty message falls back to the default certificate-redeem text.
            MessageLabel.Text = !string.IsNullOrEmpty(message) ? message : TalroNor.Resources.TextResources.SuccessfullyCertificateRedeemMessage;

            CheckGreenImage.IsVisible = success;
            WarningImage.IsVisible = !success;
		}

        async void AcceptClicked(object sender, EventArgs e)
        {
            // Awaiting the pop first means the callback runs only once the popup is off the stack.
            await PopupNavigation.Instance.PopAsync();
            _acceptAction?.Invoke();
        }

        async void CancelClicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            _cancelAction?.Invoke();
        }
    }
}
