/*
 * Fills a small popup body from a title, message, button text and icon path, and hides each part
 * left empty. The button closes the top popup page, then runs the given callback.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallGenericPopupView : Grid
    {
        private Action _buttonAction;

        public SmallGenericPopupView(string title, string message, string buttonText, string iconSource, Action action)
        {
            InitializeComponent();

            TitleLbl.Text = title;
            MessageLbl.Text = message;
            ActionBtn.Text = buttonText;

            // The suffix check ignores case, so "icon.SVG" goes to the SVG view as a resource id.
            // Any other value, including null, is set as the plain image source.
            if (!string.IsNullOrEmpty(iconSource) && iconSource.ToLower().EndsWith("svg"))
            {
                IconImgSvg.ResourceId = iconSource;
            }
            else
            {
                IconImg.Source = iconSource;
            }

            _buttonAction = action;

            ActionBtn.Clicked += OnActionBtnTapped;

            TitleLbl.IsVisible = !string.IsNullOrWhiteSpace(title);
            MessageLbl.IsVisible = !string.IsNullOrWhiteSpace(message);
            IconImg.IsVisible = !string.IsNullOrEmpty(iconSource) && !iconSource.ToLower().EndsWith("svg");
            IconImgSvg.IsVisible = !string.IsNullOrEmpty(iconSource) && iconSource.ToLower().EndsWith("svg");
            ActionBtn.IsVisible = !string.IsNullOrEmpty(buttonText);
        }
        
        private async void OnActionBtnTapped(object sender, EventArgs e)
        {
            // The callback runs only after the pop finishes, so it never runs while the popup is
            // still shown.
            await PopupNavigation.Instance.PopAsync();
            _buttonAction?.Invoke();
        }
    }
}
