/*
 * Shows a popup that asks the user to accept or decline the terms, logs the answer to analytics,
 * closes itself, and then runs the callback the caller supplied for that answer. The accept
 * button's enabled state follows the terms checkbox.
 */
using System;
using System.Windows.Input;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using TalroNor.Helpers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditions : PopupPage
    {
        /// <summary>
        /// Callbacks from the opener. The accepted one is invoked with no null check, so it must be
        /// non-null; the declined one may be null.
        /// </summary>
        private Action _acceptedAction;
        private Action _declinedAction;
        public TermsAndConditions(Action acceptedAction, Action declinedAction)
        {
            InitializeComponent();
            _acceptedAction = acceptedAction;
            _declinedAction = declinedAction;

            AcceptButton.Clicked += AcceptBlue_Clicked;
            DeclineButton.Clicked += DeclineButton_Clicked;
            // Only the terms link is bound here; the other bindings find nothing on the popup.
            BindingContext = this;
        }

        /// <summary>Opens the terms page beneath; the popup stays on top for the answer.</summary>
        public ICommand GoToTermsConditionsCommand => new Command(async () =>
            await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("TermsAndConditionsPage", null, true));

        private async void DeclineButton_Clicked(object sender, EventArgs e)
        {
            // With no declined callback, declining only logs and closes the popup.
            if(_declinedAction != null)
            {
                AnalyticsSender.LogEvent("terms_and_conditions", "accepted", "no");
                
                // The popup is popped before the callback runs, so the callback sees the popup
                // already gone from the stack.
                await PopupNavigation.Instance.PopAsync();
          
                _declinedAction.Invoke();
            }
            else
            {
                AnalyticsSender.LogEvent("terms_and_conditions", "accepted", "no");
                
                await PopupNavigation.Instance.PopAsync();
            }
        }

        private async void AcceptBlue_Clicked(object sender, EventArgs e)
        {
            AnalyticsSender.LogEvent("terms_and_conditions", "accepted", "yes");

            await PopupNavigation.Instance.PopAsync();
           
            _acceptedAction.Invoke();
        }

        private void CheckBox_CheckChanged(object sender, EventArgs e)
        {
            // Accept is enabled only while termsChk is checked.
            AcceptButton.IsEnabled = termsChk.IsChecked;
        }
    }
}
