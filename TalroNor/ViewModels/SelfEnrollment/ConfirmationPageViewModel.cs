/*
 * Drives the account-confirmation screen, where the user chooses between a text code and an
 * emailed link. Navigation may supply the email, the flow type and a ready list of
 * one-time-password methods. When no list was supplied, the view model fetches one from the server
 * by email, using the "login" flow for one-time sign-in and "registration" otherwise.
 * SetAuthMethodsLabels turns the list into masked-recipient labels and availability flags, and
 * Submit forwards the email, list and flow type to the code page or the email-link page according
 * to SelectedOption. Server errors are shown as popups and reveal a try-again command that repeats
 * the fetch.
 */
using TalroNor.CORE.Enums;
using TalroNor.CORE.Models.NonAuthentication;
using TalroNor.Interfaces;
using TalroNor.Resources;
using ZalteRio.Interfaces;
using ZalteRio.Models.Errors;
using ZalteRio.Models.NonAuthentication;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TalroNor.ViewModels.SelfEnrollment
{
    public class ConfirmationPageViewModel : ViewModelBase
    {
        private IAppNavigationService _appNavigationService;
        private INonAuthentication _nonAuthenticationService;
        private IPopupMessageService _popupMessageService;
        private string _email;
        private List<OTPRequestDTO> _availableMethods;
        private FlowType _flowType;

        private string _titleText;
        private string _messageText;
        private string _textCodeToLabel;
        private string _sendLinkToLabel;

        private ConfirmationCodeOption _selectedOption;

        private bool _isTextAvailable;
        private bool _isEmailAvailable;
        private bool _isTryAgainVisible;
        private bool _showLogo;

        private bool _showReturnButton;

        /// <summary>
        /// True from construction until InitView has finished building the labels.
        /// </summary>
        private bool _isInitializing;



        public DelegateCommand SubmitCommand { get; private set; }
        public DelegateCommand ReturnToSignInCommand { get; private set; }
        public DelegateCommand TryAgainCommand { get; private set; }

        public string TitleText { get => _titleText; set => SetProperty(ref _titleText, value); }
        public string MessageText { get => _messageText; set => SetProperty(ref _messageText, value); }
        public string TextCodeToLabel { get => _textCodeToLabel; set => SetProperty(ref _textCodeToLabel, value); }
        public string SendLinkToLabel { get =>  _sendLinkToLabel; set => SetProperty(ref _sendLinkToLabel, value); }
        public ConfirmationCodeOption SelectedOption { get => _selectedOption; set => SetProperty(ref _selectedOption, value); }
        public bool IsTextAvailable { get => _isTextAvailable; set => SetProperty(ref _isTextAvailable, value); }
        public bool IsEmailAvailable { get => _isEmailAvailable; set => SetProperty(ref _isEmailAvailable, value); }
        public bool IsTryAgainVisible { get => _isTryAgainVisible; set => SetProperty(ref _isTryAgainVisible, value); }
        public bool ShowLogo { get => _showLogo; set => SetProperty(ref _showLogo, value); }
        public bool ShowReturnButton { get => _showReturnButton; set => SetProperty(ref _showReturnButton, value); }

        public bool IsInitializing { get => _isInitializing; set => SetProperty(ref _isInitializing, value); }



        public ConfirmationPageViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IAppNavigationService appNavigationService,
                                         INonAuthentication nonAuthenticationService,
                                         IPopupMessageService popupMessageService,
                                         IEventAggregator eventAggregator) : base(navigationService, pageDialogService, eventAggregator)
        {
            this.IsInitializing = true;
            _appNavigationService = appNavigationService;
            _nonAuthenticationService = nonAuthenticationService;
            _popupMessageService = popupMessageService;

            InitCommands();
        }
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.TryGetValue("modalClosing", out bool modalClosing) && modalClosing)
            {
                return;
            }

            // TryGetValue tolerates a missing email. Without an email and without a method list,
            // InitView fetches nothing and shows the no-methods popup.
            parameters.TryGetValue("email", out _email);

            if (parameters.TryGetValue("flowType", out _flowType))
            {
                ShowLogo = _flowType == FlowType.OnTimeSignIn;
                // Copies the logo flag that was just set, so the logo and the return button both
                // appear only in the one-time sign-in flow.
                ShowReturnButton = _showLogo;
            }

            // Must run after flowType is read, because the message text depends on it.
            InitTextLabels();

            // A null or empty list is ignored and leaves _availableMethods as it was, which is
            // null on the first visit, so InitView fetches the list.
            if (parameters.TryGetValue("otpMethods", out List<OTPRequestDTO> otpMethods) && otpMethods != null && otpMethods.Count > 0)
            {
                _availableMethods = otpMethods;
            }
            await RunSafe(InitView());
        }

        private void InitTextLabels()
        {
            TitleText = TextResources.AccountConfirmation_Title.ToUpper();
            if (_flowType == FlowType.OnTimeSignIn)
            {
                MessageText = TextResources.AccountConfirmation_OneTimeSignIn_Message;
            }
            else
            {
                MessageText = TextResources.AccountConfirmation_Message;
            }
        }

        private async Task InitView()
        {
            if (_availableMethods == null && !string.IsNullOrWhiteSpace(_email))
            {
                // The first time they come straight (did nt choose send code option in the login)
                await RunSafe(GetAvailableMethods(_email));
            }
            // Runs even when the fetch failed; a list that is still null then produces the
            // no-methods popup in addition to any error popup.
            await SetAuthMethodsLabels();
            this.IsInitializing = false;
        }

        private void InitCommands()
        {
            // ObservesProperty re-evaluates CanSubmit whenever SelectedOption changes, so the
            // button is enabled once an option is picked.
            SubmitCommand = new DelegateCommand(async () =>
            {
                await RunSafe(Submit());
            }, CanSubmit).ObservesProperty(() => this.SelectedOption);

            ReturnToSignInCommand = new DelegateCommand(async () =>
            {
                await RunSafe(OpenLoginPage());
            });

            TryAgainCommand = new DelegateCommand(async () =>
            {
                await RunSafe(GetAvailableMethods(_email));
                // Labels are rebuilt only when the fetch produced a list, so a failed retry does
                // not also show the no-methods popup.
                if (_availableMethods != null)
                {
                    await RunSafe(SetAuthMethodsLabels());
                }
            });

        }
        private bool CanSubmit()
        {
            // Any option other than NonSelected enables submit, but Submit itself acts only on
            // TextCode and Link.
            return SelectedOption != ConfirmationCodeOption.NonSelected;
        }

        private async Task SetAuthMethodsLabels()
        {
            if (_availableMethods != null)
            {
                // Only the "email" and "phone" types are recognized, and any other type is
                // ignored. Labels and flags are only ever switched on here, never off, so a method
                // that appeared once stays visible after a retry.
                foreach (var method in _availableMethods)
                {
                    if (method.Type == "email")
                    {
                        // The label is the SendLinkTo resource, followed by a space and the masked
                        // recipient; the phone label below is built the same way from TextCodeTo.
                        SendLinkToLabel = $"{TextResources.SendLinkTo} {method.MaskedRecipient}";
                        IsEmailAvailable = true;
                    }
                    else if(method.Type == "phone")
                    {
                        TextCodeToLabel = $"{TextResources.TextCodeTo} {method.MaskedRecipient}";
                        IsTextAvailable = true;
                    }
                }
            }
            else
            {
                await _popupMessageService.WarningMessage(TextResources.NoAuthMethodsError, TextResources.Accept);
            }
        }

        private async Task Submit()
        {


            var navigationParameters = new Dictionary<string, object>()
                    {
                        {"otpMethods", this._availableMethods },
                        {"email", this._email},
                        {"flowType", this._flowType},
                    };

            // Any other option value navigates nowhere.
            switch (this.SelectedOption)
            {
                case ConfirmationCodeOption.TextCode:
                    await _appNavigationService.NavigateTo(this.NavigationService, "/ConfirmationCodePage", navigationParameters);
                    break;
                case ConfirmationCodeOption.Link:
                    await _appNavigationService.NavigateTo(this.NavigationService, "/ConfirmationByEmailPage", navigationParameters);
                    break;
            }
        }

        private async Task GetAvailableMethods(string email)
        {
            try
            {
                // Tells the server which flow is asking: "login" for one-time sign-in and
                // "registration" for every other flow type.
                string flow = this._flowType == FlowType.OnTimeSignIn ? "login" : "registration";
                var responseObj = await _nonAuthenticationService.GetAvailableMethods(email, flow);

                // Success and error responses are both JArrays. ValidateErrorFields tells them
                // apart and also shows the popup for an error.
                bool hasErrors = await ValidateErrorFields(responseObj);
                // Try again is visible exactly when the response was judged an error.
                IsTryAgainVisible = hasErrors;
                if(!hasErrors)
                {
                    // Example: an array of methods whose first element has no code property passes
                    // validation and is read as the method list.
                    if (responseObj is JArray responseContent)
                    {
                        this._availableMethods = responseContent.ToObject<List<OTPRequestDTO>>();
                    }
                }
            }
            catch (Exception ex)
            {
                // Remember that web service client returns an exception
                // for any status code other than successful (BAD_REQUEST, etc...)
                _ = ex;
                await _popupMessageService.WarningMessage(TextResources.GenericError, TextResources.Accept);
                // Exceptions, which include non-success HTTP statuses as noted above, show a
                // generic popup and also offer try again.
                IsTryAgainVisible = true;
            }
        }

        private async Task<bool> ValidateErrorFields(Object responseObj)
        {
            bool hasErrors = false;
            try
            {
                if (responseObj is JArray responseContent)
                {

                    List<ErrorMessageDTO> errors = responseContent.ToObject<List<ErrorMessageDTO>>();
                    // An array counts as an error response only when it deserializes to a
                    // non-empty list whose first item has a non-blank code; an array whose first
                    // item lacks a code is not flagged.
                    if (errors != null && errors.Count > 0 && string.IsNullOrWhiteSpace(errors[0].code) == false)
                    {
                        bool hasUnknownError = false;
                        // Only the first error's message is shown, because the loop stops after
                        // one popup.
                        foreach (var errorDTO in errors)
                        {
                            string field = errorDTO.field;
                            hasUnknownError = true;
                            hasErrors = true;
                            await _popupMessageService.WarningMessage(errorDTO.message, TextResources.Accept);
                            if (hasUnknownError)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex;
                // An array that cannot be deserialized as error messages is treated as an error.
                hasErrors = true;
            }
            return hasErrors;
        }

        private async Task OpenLoginPage()
        {
            await _appNavigationService.NavigateTo(this.NavigationService, "/Login");
        }

    }
}
