/*
 * Relays the bound view model's login result to this popup's subscribers, raises a cancel event
 * and closes the popup on close, and clears a shown error once the password changes.
 */
using TalroNor.Models;
using TalroNor.ViewModels.Controls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    public partial class PasswordConfirmationPopup : PopupPage
    {
        public event EventHandler<PasswordConfirmationEventArgs> OnLoginResult;

        public event EventHandler OnCancel;

        public PasswordConfirmationPopup()
        {
            InitializeComponent();
            // If the binding context is not this view model type, no relay is attached and
            // OnLoginResult is never raised.
            if (BindingContext is PasswordConfirmationPopupViewModel viewModel)
            {
                viewModel.OnLoginResult += (s, e) => OnLoginResult?.Invoke(this, e);
            }
        }

        private void Close_Clicked(object sender, EventArgs e)
        {
            // Subscribers are notified before the popup is popped, and the pop is not awaited.
            OnCancel?.Invoke(this, EventArgs.Empty);
            PopupNavigation.Instance.PopAsync();
        }

        private void PasswordTextChanged(object sender, TextChangedEventArgs e)
        {
            // The first edit after an error clears the flag; later edits leave it false.
            if (BindingContext is PasswordConfirmationPopupViewModel viewModel && viewModel.HasErrorMessage)
            {
                viewModel.HasErrorMessage = false;
            }
        }
    }
}
