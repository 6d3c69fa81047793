/*
 * Collects an email for one-time sign-in, checks it with not-empty and email-format rules, and
 * asks the non-authentication service which one-time-code methods exist for "login". A JArray
 * response is first checked as a list of errors: email field errors mark the input invalid, and
 * the first other error shows a popup. Without errors, the array is read as OTP methods and passed
 * with the email and flow type to the confirmation page. Any other response, or an exception,
 * shows a support warning.
 */
using TalroNor.Validations;
using TalroNor.CORE.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZalteRio.Models.Errors;
using Xamarin.Forms;
using TalroNor.Interfaces;
using ZalteRio.Commons;
using TalroNor.CORE.Models.NonAuthentication;
using TalroNor.CORE.Enums;
using TalroNor.Resources;

namespace TalroNor.ViewModels
{
    public class OneTimeLoginPageViewModel : ViewModelBase
    {
        #region Private Props

        TalroNor.Interfaces.IAppNavigationService _appNavigationService;
        ZalteRio.Interfaces.INonAuthentication _nonAuthenticationService;
        private IPopupMessageService _popupMessageService;
        #endregion

        #region Commands

        public DelegateCommand SubmitCommand { get; private set; }
        public DelegateCommand BackToSignInCommand { get; private set; }

        #endregion

        string _observedEmail;
        /// <summary>
        /// Mirrors the email text and is updated whenever the Email getter is read; SubmitCommand
        /// observes it so CanSubmit is re-evaluated as the user types.
        /// </summary>
        public string ObservedEmail
        {
            get { return _observedEmail; }
            set
            {
                SetProperty(ref _observedEmail, value);
            }
        }

        ValidatableObject<string> _email;
        public ValidatableObject<string> Email
        {
            get
            {
                ObservedEmail = _email.Value;
                return _email;
            }
            set
            {
                SetProperty(ref _email, value);
            }
        }

        private string _titleText;
        public string TitleText
        {
            get
            {
                return _titleText;
            }
            set
            {
                SetProperty(ref _titleText, value);
            }
        }

        #region Ctor
        public OneTimeLoginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IAppNavigationService appNavigationService, ZalteRio.Interfaces.INonAuthentication nonAuthenticationService, IPopupMessageService popupMessageService, IEventAggregator eventAggregator) : base(navigationService, pageDialogService, eventAggregator)
        {
            _appNavigationService = appNavigationService;
            _nonAuthenticationService = nonAuthenticationService;
            _popupMessageService = popupMessageService;
            InitCommands();
            InitView();
        }
        #endregion

        #region Init

        private void InitView()
        {
            // The field is set directly and must exist before AddValidations attaches rules to it.
            _email = new ValidatableObject<string>(string.Empty);
            TitleText = TextResources.OTLogin_Title.ToUpper();
            AddValidations();
        }

        private void InitCommands()
        {
            // CanSubmit validates with keepState false, whereas Submit uses the default true.
            SubmitCommand = new DelegateCommand(async () => await RunSafe(Submit()), CanSubmit).ObservesProperty(() => ObservedEmail);
            BackToSignInCommand = new DelegateCommand(async () => await _appNavigationService.NavigateTo(NavigationService, "/Login", false));
        }

        #endregion

        #region Methods

        void AddValidations()
        {
            // Both rules share the same message, so an empty input and a malformed address show
            // identical text.
            _email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Strings.ISVALIDEMAILADDRESS });
            _email.Validations.Add(new IsValidEmailAddress<string> { ValidationMessage = Strings.ISVALIDEMAILADDRESS });
        }

        bool Validate(bool keepState = true)
        {
            return Email.Validate(keepState);
        }

        bool CanSubmit()
        {
            return Validate(false);
        }

        #endregion

        #region Command Handlers

        private async Task Submit()
        {
            try
            {
                if (Validate())
                {
                    object responseObj = await _nonAuthenticationService.GetAvailableMethods(Email.Value, "login");
                    // The error check runs on the same response first. An array counts as errors
                    // only when it is non-empty and its first item has a non-blank code, so a list
                    // of OTP methods passes through.
                    var wasErrorRaised = await ValidateErrorFields(responseObj);

                    if (!wasErrorRaised)
                    {
                        if (responseObj is JArray jarray)
                        {
                            var otpMethods = jarray.ToObject<List<OTPRequestDTO>>();
                            var navParameter = new Dictionary<string, object>
                            {
                                { "otpMethods", otpMethods },
                                { "email", Email.Value },
                                {"flowType", FlowType.OnTimeSignIn }
                            };
                            await _appNavigationService.NavigateTo(NavigationService, "/ConfirmationPage", navParameter, false);
                            return;
                        }
                    }

                    //Error when request OTP
                    if (!wasErrorRaised)
                    {
                        // Reached when no error was reported but the response was not a JArray.
                        // When ValidateErrorFields already reported an error, no second message is
                        // shown.
                        await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept");
                    }
                }
            }
            catch (Exception ex)
            {
                await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept");
            }
        }

        /// <summary>
        /// Returns true when any error was found or the response could not be read as an error
        /// list. Example: items for "emailAddress" and then "phone" mark the email invalid, show
        /// the phone error's message in a popup, and return true.
        /// </summary>
        private async Task<bool> ValidateErrorFields(object responseObj)
        {
            var hasErrors = false;
            try
            {
                if (responseObj is JArray jarray)
                {
                    var errorList = jarray.ToObject<List<ErrorMessageDTO>>();

                    if (errorList != null && errorList.Count > 0 && !string.IsNullOrWhiteSpace(errorList[0].code))
                    {
                        var hasUnknownError = false;
                        foreach (var error in errorList)
                        {
                            switch (error.field)
                            {
                                case "email":
                                case "emailAddress":
                                    hasErrors = true;
                                    Email.IsValid = false;
                                    Email.SetErrors(new List<string> { TextResources.OTLogin_EmailNotFound });
                                    break;

                                default:
                                    hasUnknownError = true;
                                    hasErrors = true;
                                    await _popupMessageService.WarningMessage(error.message, "Accept");
                                    break;
                            }

                            // Looping stops after the first unrecognized field, so at most one
                            // popup is shown per submit.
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
                hasErrors = true;
            }
            return hasErrors;
        }

        #endregion
    }
}
