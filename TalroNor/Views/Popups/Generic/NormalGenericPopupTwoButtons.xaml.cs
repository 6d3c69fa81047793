/*
 * Builds the body of a two-button popup from the given title, message, button texts, icon and
 * callbacks, hiding any part whose text or icon is missing. Each button closes the top popup
 * through Rg.Plugins.Popup's PopupNavigation and then runs its own callback.
 */
using System;
using Forms9Patch;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups.Generic
{
    public partial class NormalGenericPopupTwoButtons : Grid
    {
        /// <summary>
        /// Callback for the OK button, run after the popup closes; null means the button only
        /// closes it.
        /// </summary>
        private Action _buttonAction;
        private Action _dismissButtonAction;

        public NormalGenericPopupTwoButtons(string title, string message, string okText, string cancelText, string iconSource,
                                            Action okAction, Action cancelAction)
        {
            InitializeComponent();
            TitleLbl.Text                     = title;
            MessageLbl.Text                   = message;
            ActionBtn.Text                    = okText;
            DismissActionBtn.Text             = cancelText;
            IconImg.Source                    = iconSource;
            _buttonAction                     = okAction;
            _dismissButtonAction              = cancelAction;
            ActionBtn.Clicked                 += OnActionBtnTapped;
            DismissActionBtn.Clicked          += OnDismissActionBtnTapped;
            // Title and message are hidden when null, empty or whitespace, but the icon and OK
            // button are hidden only when null or empty, so an okText of " " still shows the
            // button.
            TitleLbl.IsVisible                = !string.IsNullOrWhiteSpace(title);
            MessageLbl.IsVisible              = !string.IsNullOrWhiteSpace(message);
            IconImg.IsVisible                 = !string.IsNullOrEmpty(iconSource);
            ActionBtn.IsVisible               = !string.IsNullOrEmpty(okText);
            // With no icon the image is sized 0 by 0, otherwise it is fixed at 70 by 70.
            IconImg.HeightRequest             = string.IsNullOrEmpty(iconSource) ? 0 : 70;
            IconImg.MinimumHeightRequest      = string.IsNullOrEmpty(iconSource) ? 0 : 70;
            IconImg.WidthRequest              = string.IsNullOrEmpty(iconSource) ? 0 : 70;
            IconImg.MinimumWidthRequest       = string.IsNullOrEmpty(iconSource) ? 0 : 70;
        }


        private async void OnDismissActionBtnTapped(object sender, EventArgs e)
        {
            // PopAsync is awaited first, so the callback runs only after the top popup has been
            // removed.
            await PopupNavigation.Instance.PopAsync();
            _dismissButtonAction?.Invoke();
        }

        private async void OnActionBtnTapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            _buttonAction?.Invoke();
        }
    }
}
