using TalroNor.Resources;
using System;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionPopup : PopupPage
    {
        public event EventHandler OnAccept;
        public event EventHandler OnCancel;

		/// <summary>
		/// Each argument replaces the markup text only when it has non-whitespace characters; null,
		/// empty or blank arguments leave that label or button unchanged.
		/// </summary>
		public QuestionPopup(String title = "", String message = "", String acceptButtonText = "", String cancelButtonText = "")
		{
            // Must run before the checks below, since it creates the named labels and buttons they
            // assign to.
            InitializeComponent ();

            if (!String.IsNullOrWhiteSpace(title))
            {
                TitleLabel.Text = title;
            }

            if (!String.IsNullOrWhiteSpace(message))
            {
                MessageLabel.Text = message;
            }

            if (!String.IsNullOrWhiteSpace(acceptButtonText))
            {
                AcceptButton.Text = acceptButtonText;
            }

            if (!String.IsNullOrWhiteSpace(cancelButtonText))
            {
                CancelButton.Text = cancelButtonText;
            }
        }

        void AcceptButton_Clicked(object sender, EventArgs e)
        {
            // Does not close the popup; a subscriber must do that, and with none the click does
            // nothing.
            OnAccept?.Invoke(this, EventArgs.Empty);
        }

        async void CancelButton_Clicked(object sender, EventArgs e)
        {
            // A subscriber takes over dismissal entirely; only without one does the popup pop
            // itself.
            if (OnCancel != null)
            {
                OnCancel.Invoke(this, EventArgs.Empty);
            }
            else
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }
    }
}
