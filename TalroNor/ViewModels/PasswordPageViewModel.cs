/*
 * Backs a password entry page used in three flows: finishing a new enrollment, resetting a
 * forgotten password, and setting a first password from an activation link. Navigation parameters
 * decide the flow. They load either the enrollment fields or an e-mailed token, which is checked
 * with the server to learn the account's user name. The two password fields carry validation
 * rules, and the rule error codes drive the per-rule indicator properties and whether the submit
 * command is enabled. On submit the flow picks enrollment or reset. Server replies are a JObject
 * on success or a JArray of errors, and a successful reset signs the user in with the returned
 * token, stores the login data and opens the home page.
 */
using TalroNor.Common.Enums;
using TalroNor.CORE.Enums;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Enrollment;
using TalroNor.CORE.Interfaces.Storage;
using ZalteRio.Models.Errors;
using ZalteRio.Models.GeneralAuthentication;
using ZalteRio.Models.NonAuthentication;
using ZalteRio.Models.RequestObjects.NonAuthentication;
using TalroNor.Interfaces;
using TalroNor.Interfaces.CustomerJourney;
using TalroNor.Resources;
using TalroNor.Validations;
using TalroNor.Views.Popups;
using Newtonsoft.Json.Linq;
using ZalteRio.Interfaces;
using Prism.Common;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using TalroNor.Common.Services.Utils;
using Prism.Events;

namespace TalroNor.ViewModels
{
    public class PasswordPageViewModel : ViewModelBase
    {
        IAppNavigationService _appNavigationService;
        IPopupMessageService _popupMessageService;
        IPasswordService _passwordService;
        IAuthenticationService _authenticationService;
        INonAuthentication _nonAuthService;
        IEnrollmentService _enrollmentService;
        ISecureStorageService _secureStorageService;
        ILocalStorageService _localStorageService;
        IAppLoggerService _appLoggerService;
        ICustomerMilestoneService _customerMilestoneService;

        /// <summary>
        /// Set from the "token" navigation parameter on every non-modal arrival; it becomes null
        /// when the parameter is absent, because TryGetValue writes the default value.
        /// </summary>
        private string _registrationToken;
        /// <summary>
        /// Holds the flow after ForgotPassword and ActivationLink are mapped in OnNavigatedTo, so
        /// the rest of the class only checks NewEnrollment, ResetPassword and PasswordChange.
        /// </summary>
        private FlowType _flowType;
        private string _firstName;
        private string _lastName;
        private DateTime _birthday;
        private GenderEnum _gender;
        private string _refCode;
        private string _email;
        private string _zipCode;
        private string _phoneNumber;
        private bool _smsAuth;
        private int _programId;

        /// <summary>
        /// Plain string mirrors of the two password values; they exist so SubmitCommand's
        /// ObservesProperty has simple properties to watch.
        /// </summary>
        string _observedPassword;
        string _observedPasswordConfirm;

        public DelegateCommand SubmitCommand { get; private set; }

        bool showLogo;
        public bool ShowLogo
        {
            get { return showLogo; }
            set { SetProperty(ref showLogo, value); }
        }

        public string ObservedPassword
        {
            get { return _observedPassword; }
            set { SetProperty(ref _observedPassword, value); }
        }

        public string ObservedPasswordConfirm
        {
            get { return _observedPasswordConfirm; }
            set { SetProperty(ref _observedPasswordConfirm, value); }
        }

        ValidatableObject<string> _password;

        public ValidatableObject<string> Password
        {
            // Reading this property copies the current value into ObservedPassword; when that
            // value differs, PropertyChanged fires and SubmitCommand re-runs CanSubmit.
            get { ObservedPassword = _password.Value; return _password; }
            set { SetProperty(ref _password, value); }
        }

        ValidatableObject<string> _confirmPassword;

        public ValidatableObject<string> ConfirmPassword
        {
            // Same mirroring as Password, feeding ObservedPasswordConfirm.
            get { ObservedPasswordConfirm = _confirmPassword.Value; return _confirmPassword; }
            set { SetProperty(ref _confirmPassword, value); }
        }

        /// <summary>
        /// Each indicator is false for an empty password; otherwise it is true when
        /// Password.ErrorCodes lacks that rule's code, compared as the enum's decimal string that
        /// AddValidations gives each rule as its UIID. For example, for "abcdefghij1" the length
        /// and digit indicators are true and the uppercase one is false.
        /// </summary>
        public bool HasMinimumChars => !Password.IsEmpty ? Password.ErrorCodes.Any(x => x == PasswordRuleCodes.TenCharsMinimum.ToString("D")) == false : false;
        public bool HasAtLeastOneUppercase => !Password.IsEmpty ? Password.ErrorCodes.Any(x => x == PasswordRuleCodes.ItHasAtLeastOneUpperCaseCharacter.ToString("D")) == false : false;
        public bool HasAtLeastOneNumber => !Password.IsEmpty ? Password.ErrorCodes.Any(x => x == PasswordRuleCodes.ItHasAtLeastOneDigit.ToString("D")) == false : false;
        public bool HasAtLeastOneSpecialChar => !Password.IsEmpty ? Password.ErrorCodes.Any(x => x == PasswordRuleCodes.ItHasAtLeastOneSpecialCharacter.ToString("D")) == false : false;
        /// <summary>
        /// Reads the stored validity of both fields without running the rules again.
        /// </summary>
        public bool IsValid => Password.IsValid && ConfirmPassword.IsValid;

        public PasswordPageViewModel(
                           INavigationService navigationService,
                           IPageDialogService pageDialogService,
                           IAppNavigationService appNavigationService,
                           IPopupMessageService popupMessageService,
                           IPasswordService passwordService,
                           IAuthenticationService authenticationService,
                           INonAuthentication nonAuthService,
                           IEnrollmentService enrollmentService,       
                           ISecureStorageService secureStorageService,
                           ILocalStorageService localStorageService,
                           IAppLoggerService appLoggerService,
                           ICustomerMilestoneService customerMilestoneService,
                           IEventAggregator eventAggregator) : base(navigationService, pageDialogService, eventAggregator)
        {
            // InitCommands and InitView below must run after these assignments, and InitView must
            // create _password and _confirmPassword before anything reads Password, whose getter
            // dereferences _password.
            _appNavigationService = appNavigationService;
            _popupMessageService = popupMessageService;
            _passwordService = passwordService;
            _authenticationService = authenticationService;
            _nonAuthService = nonAuthService;
            _enrollmentService = enrollmentService;
            _secureStorageService = secureStorageService;
            _localStorageService = localStorageService;
            _appLoggerService = appLoggerService;
            _customerMilestoneService = customerMilestoneService;

            InitCommands();
            InitView();
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Returning from a modal skips the rest, so the token, flow and enrollment data read
            // on the first arrival stay in place.
            if(parameters.TryGetValue("modalClosing", out bool isModalClosing) && isModalClosing)
            {
                return;
            }
            parameters.TryGetValue("token", out string token);
            _registrationToken = token;

            parameters.TryGetValue("flowType", out FlowType flowType);
            // The e-mailed links arrive as ForgotPassword (a reset) and ActivationLink (a first
            // password, which also enrols), handled by the ResetPassword and PasswordChange branches.
            _flowType = flowType == FlowType.ForgotPassword ? FlowType.ResetPassword : flowType == FlowType.ActivationLink ? FlowType.PasswordChange : flowType;

            // Only these three flows load data here; for any other flow nothing is loaded and
            // SubmitCommand does nothing.
            switch (_flowType)
            {
                case FlowType.NewEnrollment:
                    GetEnrollmentParameters(parameters);
                    break;
                case FlowType.ResetPassword:
                case FlowType.PasswordChange:
                    await ValidateToken();
                    break;
            }
            // The logo is hidden only during enrollment.
            ShowLogo = _flowType != FlowType.NewEnrollment;
        }

        private void InitView()
        {
            // Both fields start as empty strings, so the rules run against "" until the user
            // types.
            _password = new ValidatableObject<string>("");
            _confirmPassword = new ValidatableObject<string>("");
            // Only the password's changes are hooked, because the four indicators depend on the
            // password alone.
            Password.ValueChanged += PasswordValueChanged;
            AddValidations();
        }

        private void InitCommands()
        {
            // Dispatches on the mapped flow, so ForgotPassword and ActivationLink arrivals reach
            // ResetUserPassword; each call goes through RunSafe from the base class.
            SubmitCommand = new DelegateCommand(async () =>
            {
                switch (_flowType)
                {
                    case FlowType.NewEnrollment:
                        await RunSafe(RegisterNewUser());
                        break;
                    case FlowType.ResetPassword:
                    case FlowType.PasswordChange:
                        await RunSafe(ResetUserPassword());
                        break;
                }
            }, CanSubmit).ObservesProperty(() => ObservedPassword)
                           .ObservesProperty(() => ObservedPasswordConfirm);
        }

        private void PasswordValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(HasMinimumChars));
            RaisePropertyChanged(nameof(HasAtLeastOneNumber));
            RaisePropertyChanged(nameof(HasAtLeastOneSpecialChar));
            RaisePropertyChanged(nameof(HasAtLeastOneUppercase));
        }

        private void AddValidations()
        {
            // Only the first rule carries a visible message; the others use a single space and are
            // reported through their UIID codes, which the indicator properties look up.
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Password is required", UIID = PasswordRuleCodes.IsNotNullOrEmptyRule.ToString("D") });
            _password.Validations.Add(new IsTenCharsMinimum<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.TenCharsMinimum.ToString("D")});
            _password.Validations.Add(new ItHasAtLeastOneLowerCaseCharacter<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ItHasAtLeastOneLowerCaseCharacter.ToString("D") });
            _password.Validations.Add(new ItHasAtLeastOneUpperCaseCharacter<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ItHasAtLeastOneUpperCaseCharacter.ToString("D") });
            _password.Validations.Add(new ItHasAtLeastOneDigit<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ItHasAtLeastOneDigit.ToString("D") });
            _password.Validations.Add(new ItHasAtLeastOneSpecialCharacter<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ItHasAtLeastOneSpecialCharacter.ToString("D") });
            // The confirm rule is given _password by reference so it compares against the password
            // field.
            _confirmPassword.Validations.Add(new IsEqualToReference<string>(ref _password) { ValidationMessage = "Password and Password Confirmation do not match" });
        }

        private void RemoveValidations()
        {
            _password.Validations.Clear();
            _confirmPassword.Validations.Clear();
        }

        private bool Validate(bool keepState = true)
        {
            // The && short-circuits, so ConfirmPassword is not validated while Password fails.
            // CanSubmit passes false, while the submit path uses the default of true.
            return Password.Validate(keepState) && ConfirmPassword.Validate(keepState);
        }

        private bool CanSubmit()
        {
            return Validate(false);
        }

        /// <summary>
        /// Asks the server about the reset token and, on success, stores the returned user name in
        /// _email. A null result shows the expired-link popup. An exception is swallowed, leaving
        /// _email at its earlier value. It runs on arrival and again before each reset.
        /// </summary>
        private async Task ValidateToken()
        {
            try
            {
                ValidTokenDTO validToken = await _nonAuthService.ValidateResetPasswordToken(_registrationToken);
                if(validToken != null)
                {
                    _email = validToken.userName;
                }
                else
                {
                    await ShowExpiredTokenMessage();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only when the response is a JObject. For a JArray with entries,
        /// ValidateErrorFields first tries field-specific handling, and the first message is shown
        /// only if nothing was handled. An empty array, null or any other type shows the generic
        /// support popup. For example, an array holding a "phone" error navigates to RegisterStep2
        /// and shows no popup.
        /// </summary>
        private async Task<bool> ValidateResponseObject(object response)
        {
            if (response is JArray)
            {
                List<ErrorMessageDTO> errorList = (response as JArray).ToObject<List<ErrorMessageDTO>>();
                if (errorList.Count > 0)
                {
                    if (!await ValidateErrorFields(errorList))
                    {
                        await _popupMessageService.WarningMessage(errorList[0].message, "Accept", null);
                    }
                }
                else
                {
                    await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept", null);
                }
            }
            else if (!(response is JObject))
            {
                await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept", null);
            }
            return response is JObject;
        }

        /// <summary>
        /// Returns true when at least one error was handled by navigation; other fields, and
        /// "enrollment" errors with codes other than INVALID, leave it false so the caller shows
        /// the first message.
        /// </summary>
        private async Task<bool> ValidateErrorFields(List<ErrorMessageDTO> errorList)
        {
            bool hasErrors = false;
            if(errorList != null)
            {
                // Built once before the loop so RegisterStep2 receives the entered enrollment
                // data, including the current password, together with the error under "ApiError".
                Dictionary<string, object> parameters = CreateEnrollmentParametersObject();
                foreach (ErrorMessageDTO error in errorList)
                {
                    switch (error.field)
                    {
                        case "phone":
                        case "mobilePhone":
                            hasErrors = true;
                            parameters.Add("ApiError", error);
                            await _appNavigationService.NavigateTo(NavigationService, "/RegisterStep2", parameters);
                            break;
                        case "enrollment":
                            if(error.code == "INVALID")
                            {
                                hasErrors = true;
                                await NavigateToRegistrationErrorPage();
                            }
                            break;

                    }
                }
            }
            return hasErrors;
        }

        /// <summary>
        /// The popup's button uses an absolute "/Login" path, which in Prism resets the navigation
        /// stack to the login page.
        /// </summary>
        private async Task ShowExpiredTokenMessage()
        {
            await _popupMessageService.CustomMessage(TextResources.Oops.ToUpper(),
                TextResources.ItLooksLinkTimedOutStripe,
                TextResources.BackToSignIn,
                "warning.png",
                () => { _appNavigationService.NavigateTo(NavigationService, "/Login"); });
        }

        /// <summary>
        /// Runs only when both fields pass validation. It re-reads the user name from the token,
        /// then calls the endpoint that matches the flow: the password service for ResetPassword,
        /// and the authentication service, which also takes the e-mail, for PasswordChange.
        /// </summary>
        private async Task ResetUserPassword()
        {
            if (Validate())
            {
                await ValidateToken(); //Get User's name before Reset Password
                // An empty _email means the token check did not yield a user name on this or an
                // earlier attempt, so the generic popup is shown and no reset is sent.
                if (!string.IsNullOrEmpty(_email))
                {
                    object resetPasswordResponse = null;
                    if (_flowType == FlowType.ResetPassword)
                    {
                        resetPasswordResponse = await _passwordService.ExecuteResetPassword(Password.Value, _registrationToken);
                    }
                    else if (_flowType == FlowType.PasswordChange)
                    {
                        resetPasswordResponse = await _authenticationService.DoResetPassword(Password.Value, _registrationToken, _email);
                    }
                    // Error arrays and unexpected types are reported inside
                    // ValidateResponseObject; only a JObject continues to the sign-in.
                    if(await ValidateResponseObject(resetPasswordResponse))
                    {
                        var jObject = resetPasswordResponse as JObject;
                        var authTokenDto = jObject.ToObject<AuthTokenDTOResponse>();
                        // A JObject without a non-blank authToken is treated as a failure and
                        // shows the generic popup instead of signing in.
                        if (!string.IsNullOrWhiteSpace(authTokenDto?.authToken))
                        {
                            await LoginJWT(authTokenDto.authToken);
                        }
                        else
                        {
                            await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept", null);
                        }
                    }
                }
                else
                {
                    await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept", null);
                }
            }
        }

        /// <summary>
        /// Hands the confirmation page the e-mail, phone number and flow type.
        /// </summary>
        private async Task NavigateToConfirmPage()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                { "email", _email },
                { "phoneNumber", _phoneNumber },
                { "flowType", _flowType},
            };
            await _appNavigationService.NavigateTo(NavigationService, "/ConfirmationPage", parameters);
        }

        /// <summary>
        /// After validation, sends the collected enrollment fields and password. A JObject reply
        /// goes to the confirmation page, a JArray goes through the shared error handling with its
        /// result ignored, and any other reply shows a failure popup whose button returns to login.
        /// </summary>
        private async Task RegisterNewUser()
        {
            if (Validate())
            {
                // The value stored under the "SocialNetwork" key is passed as the enrollment
                // call's device identifier.
                var deviceID = await _secureStorageService.GetAsync("SocialNetwork");
                var enrollmentData = new Dictionary<string, object> {
                        { "firstName", _firstName },
                        { "lastName", _lastName },
                        { "dob", _birthday },
                        { "gender", _gender },
                        { "email", _email },
                        { "zipCode", _zipCode },
                        { "phoneNumber", _phoneNumber },
                        { "smsAuthorization", _smsAuth },
                        { "programId", _programId },
                        { "refCode", _refCode },
                        { "password", _password.Value }
                    };
                object enrollmentResponse = await _enrollmentService.EnrollmentStatusResponseFor(enrollmentData, deviceID);
                if (enrollmentResponse is JObject)
                {
                    await NavigateToConfirmPage();
                }
                else if(enrollmentResponse is JArray)
                {
                    await ValidateResponseObject(enrollmentResponse);
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new RegistrationFailPopup(TextResources.Sorry.ToUpper(), TextResources.EnrollmentFailMessage, TextResources.Ok.ToUpper(), async () => {
                        await NavigationService.NavigateAsync("/Login");
                    }), true);
                }
            }
        }

        private void GetEnrollmentParameters(INavigationParameters parameters)
        {
            // Each cast requires the stored value to have exactly that type; the value-type casts
            // for dob, gender, smsAuthorization and programId throw if it does not.
            _firstName = (string)parameters["firstName"];
            _lastName = (string)parameters["lastName"];
            _birthday = (DateTime)parameters["dob"];
            _gender = (GenderEnum)parameters["gender"];
            _refCode = (string)parameters["refCode"];
            _email = (string)parameters["email"];
            _zipCode = (string)parameters["zipCode"];
            _phoneNumber = (string)parameters["phoneNumber"];
            _smsAuth = (bool)parameters["smsAuthorization"];
            _programId = (int)parameters["programId"];
            // A password is optional. When present it fills both fields with the same value, so
            // the confirm rule passes without the user retyping it.
            if (parameters.TryGetValue("password", out string password))
            {
                _password.Value = password;
                _confirmPassword.Value = _password.Value;
            }
        }

        private Dictionary<string, object> CreateEnrollmentParametersObject()
        {
            // Carries the same fields as the enrollment request in RegisterNewUser, so the page
            // receiving it gets every entered value back.
            return new Dictionary<string, object> {
                { "firstName", _firstName },
                { "lastName", _lastName },
                { "email", _email },
                { "zipCode", _zipCode },
                { "phoneNumber", _phoneNumber },
                { "dob", _birthday },
                { "gender", _gender },
                { "smsAuthorization", _smsAuth },
                { "programId", _programId },
                { "refCode", _refCode },
                { "password", _password.Value },
            };
        }

        private async Task NavigateToRegistrationErrorPage()
        {
            await _appNavigationService.NavigateTo(NavigationService, "/RegistrationErrorPage");
        }

        /// <summary>
        /// Exchanges the reset's auth token for a full login. A JObject with a non-blank authToken
        /// stores the session and opens the home page, while a JObject without one does nothing
        /// further. An error array shows its first message, or the generic popup when it is empty,
        /// and any other reply shows the generic popup.
        /// </summary>
        private async Task LoginJWT(string jwtToken)
        {
            object response = await _nonAuthService.LoginJWT(jwtToken);

            if (response is JObject)
            {
                var jObject = response as JObject;
                var loginResponse = jObject.ToObject<LoginResponse>();
                if (!string.IsNullOrWhiteSpace(loginResponse?.authToken))
                {
                    await SetLoginData(loginResponse);
                    await GoToHomePage();
                }
            }
            else if (response is JArray)
            {
                var jArray = response as JArray;
                var errorResponse = jArray.ToObject<List<ErrorMessageDTO>>();
                if (errorResponse.Count > 0)
                {
                    await _popupMessageService.WarningMessage(errorResponse[0].message, "Accept", null);
                }
                else
                {
                    await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept", null);
                }
            }
            else
            {
                await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept", null);
            }

        }

        /// <summary>
        /// Records whether the login events include the welcome event, logs the login, then saves
        /// the credentials using _email and the current password, registers for push notifications
        /// and saves the database keys, in that order.
        /// </summary>
        private async Task SetLoginData(LoginResponse loginResponse)
        {
            try
            {
                bool welcomeEvent = loginResponse.events.Any(i => i == "WELCOME_LOGIN_EVENT");
                Preferences.Set("WELCOME_LOGIN_EVENT", welcomeEvent);
                _appLoggerService.AddEvent(CustomEvents.LoginFlow, CustomParameters.LoginType, "Password Reset");
                await _appLoggerService?.LogSuccessfulLogin();
                await _customerMilestoneService?.SetSuccessfulLoginRateMilestone();
                await _authenticationService.SaveData(_email, Password.Value, loginResponse);
                await _authenticationService.PushNotificationRegister();
                await _authenticationService.SaveDBKeys(false);
            }
            catch (Exception)
            {
            }
        }

        private async Task GoToHomePage()
        {
            // Uses the same post-login navigation as the sign-in path, so a reset ends where a
            // normal login does.
            await _appNavigationService.NavigateFromLogin(NavigationService);
        }


    }
}
