/*
 * Shows the app's modal popups and a loading overlay. Each popup method builds one popup view from
 * its arguments and pushes it onto the Rg.Plugins.Popup navigation stack. None of them returns a
 * value, so the user's choice reaches the caller through the Action arguments handed to the view.
 * ShowLoading instead wraps an awaited task in an Acr.UserDialogs loading indicator and sends any
 * failure to the injected logger rather than to the caller.
 */
using System;
using System.Threading.Tasks;
using TalroNor.CORE.Enums;
using TalroNor.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Acr.UserDialogs;
using TalroNor.Common.Services.Utils;
using TalroNor.Interfaces;

namespace TalroNor.Services
{
    public class PopupMessageService : IPopupMessageService
    {
        /// <summary>
        /// Receives the exceptions caught in ShowLoading; no other method here uses it.
        /// </summary>
        protected readonly IAppLoggerService _appLoggerService;

        public PopupMessageService(IAppLoggerService appLoggerService)
        {
            _appLoggerService = appLoggerService;
        }

        public async Task CustomMessage(string title, string message, string buttonText, string imageSource, Action action, bool isPersistableOnBackButtonPressed)
        {
            await PopupNavigation.Instance.PushAsync(new GenericMessagePopup(title, message, buttonText, imageSource, action, isPersistableOnBackButtonPressed));
        }

        public async Task CustomMessage(string title, string message, string buttonText, string imageSource,
            PopupMessageSize size, Action action, bool isPersistableOnBackButtonPressed)
        {
            await PopupNavigation.Instance.PushAsync(new GenericMessagePopup(title, message, buttonText, imageSource,
                size, action, isPersistableOnBackButtonPressed));
        }

        public async Task CustomTwoButtonsMessageWithTitle(string title, string message, string letsDoItText,
            string letMeThinkAboutItText, string imageSource, Action letsDoItAction, Action letMeThinkAboutItAction)
        {
            await PopupNavigation.Instance.PushAsync(new GenericMessagePopupTwoButtons(title, message, letsDoItText,
                letMeThinkAboutItText, imageSource, letsDoItAction, letMeThinkAboutItAction));
        }

        public async Task AcceptTermsAndConditions(Action acceptedAction, Action declinedAction = null)
        {
            // declinedAction defaults to null and is passed to the popup unchanged.
            await PopupNavigation.Instance.PushAsync(new TermsAndConditions(acceptedAction, declinedAction));
        }

        public async Task RedeemPointsMessage(string points, string certToChange, Action acceptAction,
            Action cancelAction = null, string customDescription = "", string acceptButtonText = "", string cancelButtonText = "")
        {
            // Empty description and button texts are passed through as they are, under the popup's
            // own parameter names.
            await PopupNavigation.Instance.PushAsync(new RedeemQuestion(points, certToChange, acceptAction,
                       cancelAction, customDescription, acceptButonText: acceptButtonText, cancelButtonText: cancelButtonText));
        }

        public async Task RedeemResult(bool success, Action acceptAction, string message = null, Action cancelAction = null)
        {
            await PopupNavigation.Instance.PushAsync(new RedeemResult(success, acceptAction, message, cancelAction));
        }

        public async Task SuccessMessage(string message, string buttonText = "Accept", Action action = null)
        {
            // Uses the fixed title "Success!" and the checkGreen.png image. The final false fills
            // the same slot as isPersistableOnBackButtonPressed in CustomMessage.
            await PopupNavigation.Instance.PushAsync(new GenericMessagePopup("Success!",
                message, buttonText, "checkGreen.png", action, false));
        }

        public async Task SuccessCustomMessage(string message, string buttonText1 = "Accept", Action action1 = null, string buttonText2 = "Cancel", Action action2 = null)
        {
            await PopupNavigation.Instance.PushAsync(new SuccessCustom(message, buttonText1, action1, buttonText2, action2));
        }

        public async Task WarningMessage(string message, string buttonText = "Accept", Action action = null)
        {
            // No title is shown. The button text is upper-cased, so the default Accept appears as
            // ACCEPT. The back-button flag is false, as in SuccessMessage.
            await PopupNavigation.Instance.PushAsync(new GenericMessagePopup(string.Empty,
                message, buttonText.ToUpper(), "warning.png", action, false));
        }

        /// <summary>
        /// The action argument is passed on to the popup, which invokes it after the button
        /// closes the popup.
        /// </summary>
        public async Task WarningMessage(Action action = null, string title="", string message="", string buttonText = "Accept",bool showCloseButton = false)
        {
            // The popup takes its arguments in a different order: message and button text first,
            // then a null third argument, then title, the close-button switch and the action.
            await PopupNavigation.Instance.PushAsync(new WarningPopup(message, buttonText, null ,title, showCloseButton, action));
        }

        public async Task ShowLoading(Task task, string LoadingMessage = null)
        {
            // Clears any indicator left from an earlier call before showing a new one.
            UserDialogs.Instance.HideLoading();

            try
            {
                // Only a null message falls back to "Loading"; an empty string is shown as given.
                UserDialogs.Instance.ShowLoading(LoadingMessage ?? "Loading");

                // The task may already be running when it is passed in, so the overlay covers only
                // the time left until it ends.
                await task;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller's await completes
                // normally and cannot tell success from failure.
                _appLoggerService.AddError(ex);
            }
            finally
            {
                // Runs on success and failure alike, so the overlay never stays up after the task
                // ends.
                UserDialogs.Instance.HideLoading();
            }
        }

        public async Task CustomTwoButtonsMessage(string description, 
            Action acceptAction,
            Action cancelAction = null, 
            string acceptText = null,
            string cancelText = null)
        {
            // Reuses the RedeemQuestion popup with a description, two actions and optional button
            // texts; null texts are handed on as null.
            await PopupNavigation.Instance.PushAsync(new RedeemQuestion(description,acceptAction,
                cancelAction, acceptText, cancelText));
        }

        public async Task CustomRedeemDesignQuestion(string title,
            string description,
            string acceptText = null,
            string cancelText = null,
            Action acceptAction = null,
            Action cancelAction = null)
        {
            // Uses another RedeemQuestion constructor, one that takes a title. Here the texts come
            // before the actions, the reverse of CustomTwoButtonsMessage.
            await PopupNavigation.Instance.PushAsync(new RedeemQuestion(title, description, acceptText, cancelText, acceptAction,
                    cancelAction));
        }
    }
}
