using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationFailPopup : PopupPage
    {
        private readonly Action _buttonAction;

        public RegistrationFailPopup(string title, string message, string buttonText, Action action)
        {
            InitializeComponent();
            Title.Text = title;
            Message.Text = message;
            Button1.Text = buttonText;
            _buttonAction = action;
        }

        // The back button is handled here, so the popup stays until its button is used.
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void Button1_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            // Without an action the popup broadcasts "GoSingInFrom" (RegisterStep2 listens for it),
            // so the way back to sign-in is taken once.
            if (_buttonAction != null)
                _buttonAction();
            else
                MessagingCenter.Send(this, "GoSingInFrom");
        }
    }
}
