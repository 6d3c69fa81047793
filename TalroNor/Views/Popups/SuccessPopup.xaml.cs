/*
 * Shows a popup whose title, message and close-button texts replace the XAML defaults only when
 * non-blank values are passed. On close, subscribers to OnClose handle dismissal; with none, the
 * popup pops itself.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessPopup : PopupPage
    {
        /// <summary>
        /// Once any handler is attached, clicking close no longer pops the popup, so the subscriber
        /// must dismiss it.
        /// </summary>
        public event EventHandler OnClose;

        public SuccessPopup(string title = "", string message = "", string closeButtonText = "")
        {
            InitializeComponent();

            // Null, empty or whitespace arguments leave the markup's text in place.
            if (!string.IsNullOrWhiteSpace(title))
            {
                TitleLabel.Text = title;
            }

            if (!string.IsNullOrWhiteSpace(message))
            {
                MessageLabel.Text = message;
            }

            if (!string.IsNullOrWhiteSpace(closeButtonText))
            {
                CloseButton.Text = closeButtonText;
            }
        }

        private void CloseButton_Clicked(object sender, System.EventArgs e)
        {
            if (OnClose != null)
            {
                OnClose(this, EventArgs.Empty);
            }
            else
            {
                // The pop is not awaited and removes whichever popup is on top of the navigation
                // stack.
                PopupNavigation.Instance.PopAsync();
            }
        }
    }
}
