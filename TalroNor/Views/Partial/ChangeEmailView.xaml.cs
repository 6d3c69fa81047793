/*
 * Popup page that forwards the view model's email-changed event as OnSuccess and a cancel button
 * click as OnCancel, so the page that opens it can react.
 */
using TalroNor.Controls;
using TalroNor.Resources;
using TalroNor.ViewModels.Controls;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;

namespace TalroNor.Views.Partial
{
    public partial class ChangeEmailView : PopupPage
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnCancel;

        public ChangeEmailView()
        {
            InitializeComponent();
            // The context is checked only after InitializeComponent, so it must come from the
            // XAML; any other context leaves OnSuccess never raised.
            if (BindingContext is ProfileChangeEmailViewModel vm)
            {
                vm.OnEmailChanged += (s, e) =>
                {
                    OnSuccess?.Invoke(this, e);
                };
            }
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            OnCancel?.Invoke(this, EventArgs.Empty);
        }
    }
}
