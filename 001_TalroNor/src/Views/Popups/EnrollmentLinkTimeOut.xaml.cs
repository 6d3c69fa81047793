using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollmentLinkTimeOut : PopupPage
    {
        private readonly bool _isBackAllowed;

        /// <summary>
        /// An empty iconSource keeps the warning icon; a true isPersistableOnBackButtonPressed
        /// keeps the popup on screen when back is pressed.
        /// </summary>
        public EnrollmentLinkTimeOut(string title, string message, string buttonText, string iconSource, bool isPersistableOnBackButtonPressed)
        {
            InitializeComponent();
            Title.Text = title;
            Message.Text = message;
            Button1.Text = buttonText;
            if (!string.IsNullOrEmpty(iconSource))
                Icon.ResourceId = iconSource;
            _isBackAllowed = isPersistableOnBackButtonPressed;
        }

        protected override bool OnBackButtonPressed()
        {
            return _isBackAllowed;
        }

        private async void Button1_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            // EnrollmentPasswordViewModel listens for this and goes back to sign in.
            MessagingCenter.Send(this, "GoSingInFrom");
        }
    }
}
