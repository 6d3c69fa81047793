/*
 * Drives the six-box one-time-code screen. Each digit setter rebuilds FullCode, flags non-numeric
 * input and re-evaluates whether SignInCommand may run. On arrival the view model reads the method
 * list, email and flow type from navigation, picks the "phone" method and sends a code by SMS at
 * once. Signing in takes four steps in order: it ends any leftover session through Logout,
 * verifies the code with the server to get an auth token, exchanges that token through LoginJWT
 * for a LoginResponse, and stores the response before leaving the login flow. Server errors arrive
 * either as exceptions or as a JArray of ErrorMessageDTO, and each step turns them into the inline
 * invalid-code label or a popup.
 */
using TalroNor.CORE.Enums;
using TalroNor.CORE.Models.NonAuthentication;
using TalroNor.Interfaces;
using TalroNor.Interfaces.CustomerJourney;
using TalroNor.Resources;
using TalroNor.Services.CustomerJourney;
using ZalteRio.Interfaces;
using ZalteRio.Models.Errors;
using ZalteRio.Models.NonAuthentication;
using ZalteRio.Services;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;


namespace TalroNor.ViewModels.SelfEnrollment
{
    public class ConfirmationCodePageViewModel : ViewModelBase
    {
        private IAppNavigationService _appNavigationService;
        private INonAuthentication _nonAuthenticationService;
        private IPopupMessageService _popupMessageService;
        private TalroNor.Common.Services.Utils.IAppLoggerService _appLoggerService;
        private IAuthenticationService _authenticationService;
        private ICustomerMilestoneService _customerMilestoneService;
        private TalroNor.CORE.Interfaces.ISecureStorageService _secureStorageService;


        private List<OTPRequestDTO> _availableMethods;

        /// <summary>
        /// The "phone" entry of the method list; its MethodId and RequestFrom are sent along with
        /// the code when verifying.
        /// </summary>
        private OTPRequestDTO _selectedAuthMethod;
        private string _email;
        /// <summary>
        /// The token returned by VerifySMSCode, which SignIn then exchanges for the full login
        /// response.
        /// </summary>
        private string _authToken;

        private FlowType _flowType;

        private bool _showInvalidCodeLabel;
        private string _codeDigit1;
        private string _codeDigit2;
        private string _codeDigit3;
        private string _codeDigit4;
        private string _codeDigit5;
        private string _codeDigit6;
        /// <summary>
        /// The six digit boxes joined together, rebuilt whenever any digit changes.
        /// </summary>
        private string _fullCode;
        private bool _isPastingCode;

        private bool _showLogo;

        public DelegateCommand SignInCommand { get; private set; }
        public DelegateCommand ResendCommand { get; private set; }
        public DelegateCommand TryWithEmailCommand { get; private set; }
        public bool ShowInvalidCodeLabel { get => _showInvalidCodeLabel; set => SetProperty(ref _showInvalidCodeLabel, value); }
        /// <summary>
        /// Each digit setter calls JoinCodeDigits after SetProperty even when the value did not
        /// change, so FullCode and the sign-in state always follow the boxes.
        /// </summary>
        public string CodeDigit1 { get => _codeDigit1; set { SetProperty(ref _codeDigit1, value); JoinCodeDigits(); } }
        public string CodeDigit2 { get => _codeDigit2; set { SetProperty(ref _codeDigit2, value); JoinCodeDigits(); } }
        public string CodeDigit3 { get => _codeDigit3; set { SetProperty(ref _codeDigit3, value); JoinCodeDigits(); } }
        public string CodeDigit4 { get => _codeDigit4; set { SetProperty(ref _codeDigit4, value); JoinCodeDigits(); } }
        public string CodeDigit5 { get => _codeDigit5; set { SetProperty(ref _codeDigit5, value); JoinCodeDigits(); } }
        public string CodeDigit6 { get => _codeDigit6; set { SetProperty(ref _codeDigit6, value); JoinCodeDigits(); } }
        public string FullCode { get => _fullCode; set { SetProperty(ref _fullCode, value); } }
        public bool IsPastingCode { get => _isPastingCode; set => SetProperty(ref _isPastingCode, value); }
        public bool ShowLogo { get => _showLogo; set => SetProperty(ref _showLogo, value); }

        private void JoinCodeDigits()
        {
            // Null boxes concatenate as empty strings: with digits "4" and "2" and the rest empty,
            // FullCode is "42".
            FullCode = _codeDigit1 + _codeDigit2 + _codeDigit3 + _codeDigit4 + _codeDigit5 + _codeDigit6;
            // An empty FullCode fails the pattern, so clearing every box shows the invalid label;
            // "42" passes the pattern, but CanSignIn still refuses it because it is not six
            // characters long.
            bool matchOnlyNumbers = Regex.IsMatch(FullCode, "^\\d+$");
            ShowInvalidCodeLabel = !matchOnlyNumbers;
            // Relies on SignInCommand already existing, which the constructor ensures by calling
            // InitCommands.
            this.SignInCommand.RaiseCanExecuteChanged();
        }

        public ConfirmationCodePageViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IAppNavigationService appNavigationService,
                                         INonAuthentication nonAuthenticationService,
                                         IPopupMessageService popupMessageService,
                                         TalroNor.Common.Services.Utils.IAppLoggerService appLoggerService,
                                         IAuthenticationService authenticationService,
                                         ICustomerMilestoneService customerMilestoneService,
                                         TalroNor.CORE.Interfaces.ISecureStorageService secureStorageService,
                                         IEventAggregator eventAggregator)
                                         : base(navigationService, pageDialogService, eventAggregator)
        {
            _appNavigationService = appNavigationService;
            _nonAuthenticationService = nonAuthenticationService;
            _popupMessageService = popupMessageService;
            _appLoggerService = appLoggerService;
            _authenticationService = authenticationService;
            _customerMilestoneService = customerMilestoneService;
            _secureStorageService = secureStorageService;
            InitCommands();
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // When returning from a modal, the parameters are not read again and no new SMS code
            // is sent.
            if (parameters.TryGetValue("modalClosing", out bool modalClosing) && modalClosing)
            {
                return;
            }

            _availableMethods = (List<OTPRequestDTO>)parameters["otpMethods"];
            // The null-conditional lookup means that a null list, or one with no "phone" entry,
            // leaves _selectedAuthMethod null; ResendCode then sends nothing and ValidateCode
            // returns false.
            _selectedAuthMethod = _availableMethods?.FirstOrDefault(i => i.Type == "phone");
            _email = (string)parameters["email"];
            if (parameters.TryGetValue("flowType", out _flowType))
            {
                ShowLogo = _flowType == FlowType.OnTimeSignIn;
            }
            await InitView();
        }

        private async Task InitView()
        {
            // Sets the backing field directly, bypassing SetProperty, so no change notification is
            // raised; CanSignIn reads this field.
            _showInvalidCodeLabel = false;
            // A code is sent by SMS as soon as the page opens.
            await RunSafe(ResendCode());
        }

        private void InitCommands()
        {
            // CanSignIn gates this command, and JoinCodeDigits raises CanExecuteChanged whenever a
            // digit changes.
            SignInCommand = new DelegateCommand(async () =>
            {
                await RunSafe(SignIn());
            }, CanSignIn);

            ResendCommand = new DelegateCommand(async () =>
            {
                await RunSafe(ResendCode());
            });

            TryWithEmailCommand = new DelegateCommand(async () =>
            {
                await RunSafe(OpenConfirmationByEmailPage());
            });

        }
        private bool CanSignIn()
        {
            // Example: "123456" passes; "12345" fails on length; "12a456" fails because
            // JoinCodeDigits set the invalid flag.
            return _fullCode != null && _fullCode.Length == 6 && !_showInvalidCodeLabel;
        }

        private async Task<bool> ValidateCode()
        {
            bool isValid = false;
            try
            {
                // Any stored session is ended and its tokens are removed before the code is
                // verified.
                await Logout();
                // A null _selectedAuthMethod throws here, which ends in the catch below, so the
                // result is false.
                var responseObj = await _nonAuthenticationService.VerifySMSCode(FullCode, _selectedAuthMethod.MethodId, _selectedAuthMethod.RequestFrom);
                if (responseObj is JObject responseContent)
                {
                    // The code counts as valid only when the response object has an authToken key;
                    // a missing key leaves _authToken null, and SignIn then rejects the result as
                    // well.
                    isValid = responseContent.TryGetValue("authToken", out JToken authTokenToken);
                    _authToken = (string)authTokenToken;
                }
                else if (responseObj is JArray responseErrors)
                {

                    // A non-empty error list means the server rejected the code, and this is shown
                    // as the inline invalid-code label; an empty list gets a generic popup
                    // instead.
                    List<ErrorMessageDTO> errors = responseErrors.ToObject<List<ErrorMessageDTO>>();
                    if (errors.Count > 0)
                    {
                        ShowInvalidCodeLabel = true;
                    }
                    else
                    {
                        await _popupMessageService.WarningMessage(TextResources.GenericError, TextResources.Accept);
                    }
                }
                else
                {
                    await _popupMessageService.WarningMessage(TextResources.GenericError, TextResources.Accept);
                }
            }
            catch (Exception ex)
            {
                // Remember that web service client returns an exception
                // for any status code other than successful (BAD_REQUEST, etc...)

                _ = ex;
            }
            // Exceptions, including non-success HTTP statuses as noted above, leave isValid false.
            return isValid;
        }

        private async Task Logout()
        {
            // Any failure while ending the old session is swallowed, so verification of the new
            // code still runs.
            try
            {
                // A token stored under abandonAuthToken is written to authToken before the
                // service's Logout is called; both keys are then removed whether or not such a
                // token existed.
                var abandonedToken = await _secureStorageService.GetAsync("abandonAuthToken");
                if (!string.IsNullOrWhiteSpace(abandonedToken))
                {
                    await _secureStorageService.SetAsync("authToken", abandonedToken);
                    await _nonAuthenticationService.Logout();
                }
                _secureStorageService.RemoveAsync("authToken");
                _secureStorageService.RemoveAsync("abandonAuthToken");
            }
            catch (Exception ex)
            {
                // Remember that web service client returns an exception
                // for any status code other than successful (BAD_REQUEST, etc...)

                _ = ex;
            }
        }

        private async Task SignIn()
        {
            // Both a positive validation and a non-blank token are required. Otherwise a
            // code-validation popup is shown, which can follow a popup that ValidateCode already
            // displayed.
            if (await ValidateCode() && string.IsNullOrWhiteSpace(_authToken) == false)
            {
                var responseObj = await _nonAuthenticationService.LoginJWT(_authToken);
                if (responseObj is JObject responseContent)
                {
                    LoginResponse loginResponse = responseContent.ToObject<LoginResponse>();
                    // Storing data and navigating happen only when the login response carries an
                    // authToken; a JObject without one ends the sign-in with no message.
                    if (!string.IsNullOrWhiteSpace(loginResponse?.authToken))
                    {
                        await SetLoginData(loginResponse);
                        await GoToHomePage();
                    }
                }
                else if (responseObj is JArray responseErrors)
                {
                    List<ErrorMessageDTO> errors = responseErrors.ToObject<List<ErrorMessageDTO>>();
                    if (errors.Count > 0)
                    {
                        // Only the first server error message is shown.
                        await _popupMessageService.WarningMessage(errors[0].message, TextResources.Accept);
                    }
                    else
                    {
                        await _popupMessageService.WarningMessage(TextResources.GenericError, TextResources.Accept);
                    }
                }
                else
                {
                    await _popupMessageService.WarningMessage(TextResources.GenericError, TextResources.Accept);
                }
            }
            else
            {
                await _popupMessageService.WarningMessage(TextResources.CodeValidatationError, TextResources.Accept);
            }
        }

        private async Task ResendCode()
        {
            if (_selectedAuthMethod != null)
            {
                await _nonAuthenticationService.RequestSMSCode(_selectedAuthMethod);
            }
        }

        private async Task OpenConfirmationByEmailPage()
        {
            //go to confirmation page
            var navigationParameters = new Dictionary<string, object>()
                    {
                        {"otpMethods", _availableMethods},
                        {"email", _email},
                        {"flowType", _flowType}
                    };
            // Hands the same method list, email and flow type to the email page, so it can pick
            // the "email" method.
            await _appNavigationService.NavigateTo(this.NavigationService, "/ConfirmationByEmailPage", navigationParameters);
        }

        private async Task GoToHomePage()
        {
            // Once the login data is stored, leaving the login flow is handed to the app
            // navigation service.
            await _appNavigationService.NavigateFromLogin(NavigationService);
        }

        private async Task SetLoginData(LoginResponse loginResponse)
        {
            bool saved = false;
            try
            {
                // If events is null, the welcome flag is false.
                bool welcome = loginResponse.events?.Any(i => i == "WELCOME_LOGIN_EVENT") == true;

                // The flag is written to preferences on every login, so a login without the event
                // resets it to false.
                Xamarin.Essentials.Preferences.Set("WELCOME_LOGIN_EVENT", welcome);

                _appLoggerService.AddEvent(TalroNor.Common.Enums.CustomEvents.LoginSuccess, TalroNor.Common.Enums.CustomParameters.LoginType, "OTP");
                await _appLoggerService?.LogSuccessfulLogin();
                await _customerMilestoneService?.SetSuccessfulLoginRateMilestone();

                await _authenticationService.SaveData(string.Empty, string.Empty, loginResponse);
                // After the login response is saved, later failures from push registration or
                // SaveDBKeys are swallowed, and SignIn still goes on to the home page; earlier
                // failures, including one from SaveData, are rethrown.
                saved = true;
                await _authenticationService.PushNotificationRegister();
                await _authenticationService.SaveDBKeys(false);
            }
            catch (Exception e)
            {
                _ = e;
                if (!saved)
                {
                    // Rethrowing passes the failure up through SignIn, which skips GoToHomePage,
                    // and on to the RunSafe around the command.
                    throw;
                }
            }
        }
    }
}
