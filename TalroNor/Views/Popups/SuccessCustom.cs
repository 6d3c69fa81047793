/*
 * Shows a popup with a message and two buttons. Each button runs its optional caller-supplied
 * callback, then closes the topmost popup through the shared PopupNavigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using TalroNor.Resources;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SuccessCustom : Rg.Plugins.Popup.Pages.PopupPage
    {
        Action _actionButton1, _actionButton2;
        /// <summary>
        /// Button2 is labelled "CLOSE" unless the caller gives other text. A null actionbutton2
        /// makes Button2 only close the popup.
        /// </summary>
        public SuccessCustom(string message, string buttonText1, Action actionbutton1, string buttontext2 = "CLOSE", Action actionbutton2 = null)
        {
            InitializeComponent();
            Message.Text = message;
            Button1.Text = buttonText1;
            Button2.Text = buttontext2;
            _actionButton1 = actionbutton1;
            _actionButton2 = actionbutton2;
        }

        /// <summary>
        /// The callback runs before PopAsync, so it runs while this popup is still on the stack.
        /// </summary>
        private async void Button1_Clicked(object sender, EventArgs e)
        {
            _actionButton1?.Invoke();
            await PopupNavigation.Instance.PopAsync();
        }

        private async void Button2_Clicked(object sender, EventArgs e)
        {
            // Both branches pop the popup; only the callback call differs.
            if (_actionButton2 != null)
            {
                _actionButton2?.Invoke();
                await PopupNavigation.Instance.PopAsync();
            }
            else
                await PopupNavigation.Instance.PopAsync();
        }
    }
}
