/*
 * Collects the second self-enrollment page: email with a confirmation, ZIP code, mobile number and
 * an SMS authorization flag. It adds these to the name, birthday, gender and referral code passed
 * from the first page. When secure storage holds a social provider id, submit enrolls the user
 * directly through the enrollment service, saves the returned session and continues as after a
 * login. Otherwise it forwards everything to /PasswordPage. Field errors from the API are matched
 * to the form fields, whether they come back from social enrollment or arrive on navigation under
 * ApiError. As on page 1, property getters refresh the Observed* values that SubmitCommand
 * watches.
 */
using TalroNor.CORE.Enums;
using TalroNor.CORE.Interfaces.Enrollment;
using TalroNor.Validations;
using TalroNor.ViewModels.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.CORE.Commons;
using TalroNor.Resources;
using TalroNor.CORE.Interfaces;
using TalroNor.Interfaces;
using TalroNor.Common.Enums;
using TalroNor.Interfaces.CustomerJourney;
using TalroNor.Common.Services.Utils;
using TalroNor.Views;
using TalroNor.Views.Popups;
using ZalteRio.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using TalroNor.CORE.Interfaces.Storage;
using ZalteRio.Models.Errors;
using ZalteRio.Models.NonAuthentication;

namespace TalroNor.ViewModels.SelfEnrollment
{
    public class RegisterStep2ViewModel : ViewModelBase, IHeadeablePageViewModel
    {
        /// <summary>
        /// Read from secure storage in LoadSocialNetworkValues. Any non-blank value sends Submit
        /// down the social enrollment path, whether or not it is in the provider list.
        /// </summary>
        private string _socialProviderId;
        /// <summary>
        /// These five hold the page 1 values exactly as received in OnNavigatedTo and are forwarded
        /// unchanged on submit.
        /// </summary>
        private string _firstName;
        private string _lastName;
        private DateTime _birthday;
        private GenderEnum _gender;
        private string _refCode;
        /// <summary>
        /// Set only when the page is re-entered with ApiError, and forwarded on submit only when it
        /// is non-blank.
        /// </summary>
        private string _password;

        private readonly IEnrollmentService _enrollmentService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly ILocalStorageService _localStorageService;
        private readonly ISecureStorageService _secureStorageService;
        private readonly IPopupMessageService _popupMessageService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly INonAuthentication _nonAuthentication;
        private readonly IAuthenticationService _authenticationService;
        private readonly ICustomerMilestoneService _customerMilestoneService;
        
        /// <summary>
        /// Copies of the field values; changes to them make SubmitCommand check CanSubmit again.
        /// </summary>
        private string _observedEmail;
        private string _observedEmailConfirm;
        private string _observedZipCode;
        private string _observedMobile;

        private ValidatableObject<string> _eMail;
        private ValidatableObject<string> _confirmEmail;
        private ValidatableObject<string> _zipCode;
        private ValidatableObject<string> _mobile;

        /// <summary>
        /// Observed by SubmitCommand but not used by CanSubmit; it is sent as smsAuthorization.
        /// </summary>
        private bool _authorizeCheck;


        #region Commands
        public DelegateCommand SubmitCommand { get; private set; }
        public DelegateCommand ToggleAuthCheckCommand { get; private set; }
        

        #endregion

        #region Observed Properties for Command Can Execute Conditions Bindings
        public string ObservedEmail
        {
            get => _observedEmail;
            set
            {
                SetProperty(ref _observedEmail, value);
            }
        }

        public string ObservedEmailConfirm
        {
            get => _observedEmailConfirm;
            set
            {
                SetProperty(ref _observedEmailConfirm, value);
            }
        }

        public string ObservedZipCode
        {
            get => _observedZipCode;
            set
            {
                SetProperty(ref _observedZipCode, value);
            }
        }

        public string ObservedMobile
        {
            get => _observedMobile;
            set
            {
                SetProperty(ref _observedMobile, value);
            }
        }

        public string MyHCPPracticeName => string.Empty; 
        #endregion

        #region View Properties
        /// <summary>
        /// As on page 1, the getter refreshes ObservedEmail and needs _eMail to be created first,
        /// which InitView does before the constructor returns.
        /// </summary>
        public ValidatableObject<string> Email
        {
            get
            {
                ObservedEmail = _eMail.Value;
                return _eMail;
            }
            set
            {
                SetProperty(ref _eMail, value);
            }
        }

        public ValidatableObject<string> ConfirmEmail
        {
            get
            {
                ObservedEmailConfirm = _confirmEmail.Value;
                return _confirmEmail;
            }
            set
            {
                SetProperty(ref _confirmEmail, value);
            }
        }

        public ValidatableObject<string> ZipCode
        {
            get
            {
                ObservedZipCode = _zipCode.Value;
                return _zipCode;
            }
            set
            {
                SetProperty(ref _zipCode, value);
            }
        }

        public ValidatableObject<string> Mobile
        {
            get
            {
                ObservedMobile = _mobile.Value;
                return _mobile;
            }
            set
            {
                SetProperty(ref _mobile, value);
            }
        }

        public bool AuthorizeCheck
        {
            get => _authorizeCheck;
            set
            {
                SetProperty(ref _authorizeCheck, value);
            }
        }

        /// <summary>
        /// Reading it goes through each getter, so it also refreshes all four Observed* values;
        /// Submit does not use it.
        /// </summary>
        public bool IsValid => Email.IsValid && ConfirmEmail.IsValid && ZipCode.IsValid && Mobile.IsValid;

        #endregion

        public RegisterStep2ViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IEnrollmentService enrollmentService,
            IAppNavigationService appNavigationService,
            ILocalStorageService localStorageService,
            ISecureStorageService secureStorageService,
            IPopupMessageService popupMessageService,
            IAppLoggerService appLoggerService,
            INonAuthentication nonAuthentication,
            IAuthenticationService authenticationService,
            ICustomerMilestoneService customerMilestoneService) : base(navigationService, pageDialogService, eventAggregator)
        {
            _enrollmentService = enrollmentService;
            _appNavigationService = appNavigationService;
            _localStorageService = localStorageService;
            _secureStorageService = secureStorageService;
            _popupMessageService = popupMessageService;
            _appLoggerService = appLoggerService;
            _nonAuthentication = nonAuthentication;
            _authenticationService = authenticationService;
            _customerMilestoneService = customerMilestoneService;

            // InitView is not awaited: the fields exist when the constructor returns, while the
            // social fill and the message subscriptions are set up after the storage calls finish.
            InitCommands();
            InitView();
        }

        /// <summary>
        /// A return from a modal with modalClosing skips everything, including reading the page 1
        /// values again. Otherwise the page 1 values are copied into fields, and a missing key
        /// leaves the default: null, DateTime.MinValue or the enum's zero value.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.TryGetValue("modalClosing", out bool modalClosing) && modalClosing)
            {
                // This is called when the terms and conditions are closed
                return;
            }

            parameters.TryGetValue("firstName", out string firstName);
            parameters.TryGetValue("lastName", out string lastName);
            parameters.TryGetValue("dob", out DateTime birthday);
            parameters.TryGetValue("gender", out GenderEnum gender);
            parameters.TryGetValue("refCode", out string refCode);

            _firstName = firstName;
            _lastName = lastName;
            _birthday = birthday;
            _gender = gender;
            _refCode = refCode;

            await Task.Run(
                () => _appLoggerService.AddNavigationEntry(
                    Screens.RegistrationPage, 
                    new[] {"2"}));
            
            // ApiError marks a return to this page after a later API call failed. The form is
            // filled again from the parameters given to that step, and the error is applied to its
            // field. The direct casts expect email, zipCode, phoneNumber, smsAuthorization and
            // password to be present together with ApiError. The values go to the backing fields,
            // so the Observed* copies update only when the getters are next read.
            if (parameters.TryGetValue("ApiError", out ErrorMessageDTO errorMessage))
            {
                _eMail.Value = (string)parameters["email"];
                _confirmEmail.Value = _eMail.Value;
                _zipCode.Value = (string)parameters["zipCode"];
                _mobile.Value = (string)parameters["phoneNumber"];
                AuthorizeCheck = (bool)parameters["smsAuthorization"];
                _password = (string)parameters["password"];  
                ValidateErrorMessages(new List<ErrorMessageDTO>() {errorMessage});
            }
        }

        /// <summary>
        /// Validation rules are added before the social fill here, the reverse of page 1. Both
        /// message subscriptions use this instance as the subscriber.
        /// </summary>
        private async Task InitView()
        {
            _eMail = new ValidatableObject<string>("");
            _confirmEmail = new ValidatableObject<string>("");
            _zipCode = new ValidatableObject<string>("");
            _mobile = new ValidatableObject<string>("");
            _refCode = string.Empty;
            AuthorizeCheck = false;

            AddValidations();
            await LoadSocialNetworkValues();

            // A ReloadEverything message from RedeemResult runs Init again through RunSafe.
            MessagingCenter.Subscribe<RedeemResult>(this, "ReloadEverything", async sender =>
            {
                await RunSafe(Init());
            });

            // The failure popup sends this message to leave for the login screen.
            MessagingCenter.Subscribe<RegistrationFailPopup>(this, "GoSingInFrom", async sender =>
            {
                await _appNavigationService.NavigateTo(NavigationService, "/Login");
            }); 
        }

        private void InitCommands()
        {
            // CanSubmit runs again whenever any of the five observed properties raises a change.
            SubmitCommand = new DelegateCommand(async () => await RunSafe(Submit()), CanSubmit)
                .ObservesProperty(() => ObservedEmail)
                .ObservesProperty(() => ObservedEmailConfirm)
                .ObservesProperty(() => ObservedZipCode)
                .ObservesProperty(() => ObservedMobile)
                .ObservesProperty(() => AuthorizeCheck);

            // Flips the SMS flag; the change makes SubmitCommand check CanSubmit again, although
            // the result does not depend on this flag.
            ToggleAuthCheckCommand = new DelegateCommand(() => AuthorizeCheck = !AuthorizeCheck);
        }

        /// <summary>
        /// Stores the provider id in the field before the list check. For a known provider, both
        /// email fields get the stored email and are marked locked when it is non-empty. Exceptions
        /// are swallowed, and fields keep their earlier values.
        /// </summary>
        private async Task LoadSocialNetworkValues()
        {
            try
            {
                _socialProviderId = await _secureStorageService.GetAsync("SocialNetwork");
                if (ZalteRio.Commons.Strings.SocialProviders.Contains(_socialProviderId))
                {
                    Email.Value = await _secureStorageService.GetAsync("SMEmail");
                    ConfirmEmail.Value = await _secureStorageService.GetAsync("SMEmail");
                    Email.IsLocked = !Email.IsEmpty;
                    ConfirmEmail.IsLocked = !ConfirmEmail.IsEmpty;
                }
            }
            catch (Exception) { }
        }

        #region Private Methods
        /// <summary>
        /// Runs Validate with keepState true. The consumer program id is fetched before any
        /// parameter is built, so an exception there stops the submit before navigation or
        /// enrollment.
        /// </summary>
        private async Task Submit()
        {
            if (Validate())
            {
                _appLoggerService.AddEvent(CustomEvents.ToggleControlClick, 
                    CustomParameters.Click, "Register Step 2 - Accept T&C");
               
                var consumerProgramId = await _nonAuthentication.ProgramIDForTandC("consumer");
                var submissionParameters = _appNavigationService.NavigationParamenters();
                submissionParameters.Add("firstName", _firstName);
                submissionParameters.Add("lastName", _lastName);
                submissionParameters.Add("dob", _birthday);
                submissionParameters.Add("gender", _gender);
                submissionParameters.Add("email", _eMail.Value);
                submissionParameters.Add("zipCode", _zipCode.Value);
                submissionParameters.Add("phoneNumber", _mobile.Value);
                submissionParameters.Add("smsAuthorization", _authorizeCheck);
                submissionParameters.Add("programId", consumerProgramId);

                // Optional keys are added only when non-blank, so the next step sees them as
                // absent rather than empty; for example, a referral code of only spaces is
                // dropped.
                if (!string.IsNullOrWhiteSpace(_refCode))
                {
                    submissionParameters.Add("refCode", _refCode);
                }

                if (!string.IsNullOrWhiteSpace(_password))
                {
                    submissionParameters.Add("password", _password);
                }

                // A social user is enrolled here. Any other user goes to PasswordPage with
                // flowType NewEnrollment and sets a password there.
                if (!string.IsNullOrWhiteSpace(_socialProviderId))
                    await RegisterSocialUser(submissionParameters);
                else
                {
                    submissionParameters.Add("flowType", FlowType.NewEnrollment);
                    await _appNavigationService.NavigateTo(NavigationService, "/PasswordPage", submissionParameters);
                }
            }
        }

        /// <summary>
        /// Sorts the service result by its JSON shape: an object is read as a login response and an
        /// array as a list of field errors. Anything else, including null, shows the failure popup,
        /// whose button navigates to /Login.
        /// </summary>
        private async Task RegisterSocialUser(Dictionary<string, object> requestData)
        {
            var response = await _enrollmentService.EnrollmentStatusResponseFor(requestData, _socialProviderId);
            
            if (response is JObject enrolledResponse)
            {
                var login = enrolledResponse.ToObject<LoginResponse>();
                // If SetLoginData throws before the session is saved, the exception leaves this
                // method and the navigation below does not happen.
                await SetLoginData(login);
                await _appNavigationService.NavigateFromLogin(NavigationService);
                return;
            }
            
            if (response is JArray errorsArray)
            {
                // Passes the raw response; ValidateResponseObject checks it again as an array.
                await ValidateResponseObject(response);
                return;
            }
            await PopupNavigation.Instance.PushAsync(new RegistrationFailPopup(TextResources.Sorry.ToUpper(), TextResources.EnrollmentFailMessage, TextResources.Ok.ToUpper(), async () => await NavigationService.NavigateAsync("/Login")));
        }

        /// <summary>
        /// Stores the session and registers for push after social enrollment; a failure before the
        /// session is saved is passed on to the caller, so navigation does not continue.
        /// </summary>
        private async Task SetLoginData(LoginResponse loginResponse)
        {
            // Marks the point after which errors are swallowed. Once SaveData succeeds, failures
            // in push registration, key saving or the SQLite write are ignored, and the caller
            // still navigates.
            bool saved = false;
            try
            {
                // A missing events list is treated as not including the welcome event.
                var loginIncludesWelcomeLoginEvent = loginResponse.events?.Any(i => i == "WELCOME_LOGIN_EVENT") ?? false;
                // Stores, as a Preferences flag named after the event, whether the welcome event
                // came with the login.
                Preferences.Set("WELCOME_LOGIN_EVENT", loginIncludesWelcomeLoginEvent);
                _appLoggerService.AddEvent(CustomEvents.SucessfulLogin, CustomParameters.LoginType, _socialProviderId);
                await _appLoggerService?.LogSuccessfulLogin();
                await _customerMilestoneService?.SetSuccessfulLoginRateMilestone();
                await _authenticationService.SaveData(string.Empty,string.Empty, loginResponse);
                saved = true;
                await _authenticationService.PushNotificationRegister();
                await _authenticationService.SaveDBKeys(false);
                
                // Written last, so it is skipped if any step after the save throws.
                await Task.Run(() => TalroNorSQLite.Insert.SaveKey("InactiveSocialNetwork", "false"));
            }
            catch (Exception)
            {
                /* Passed on so the caller does not continue as logged in */
                if (!saved)
                {
                    throw;
                }
            }
        }
        #endregion

        #region Validations

        /// <summary>
        /// The two email rules share one message. ConfirmEmail's third rule receives _eMail by
        /// reference. The ZIP code rules carry empty messages, so a ZIP failure shows no text of
        /// its own.
        /// </summary>
        private void AddValidations()
        {
            _eMail.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = ZalteRio.Commons.Strings.ISVALIDEMAILADDRESS });
            _eMail.Validations.Add(new IsValidEmailAddress<string> { ValidationMessage = ZalteRio.Commons.Strings.ISVALIDEMAILADDRESS });

            _confirmEmail.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Email and Email Confirmation do not match" });
            _confirmEmail.Validations.Add(new IsValidEmailAddress<string> { ValidationMessage = "Email and Email Confirmation do not match" });
            _confirmEmail.Validations.Add(new IsEqualToReference<string>(ref _eMail) { ValidationMessage = "Email and Email Confirmation do not match" });

            _zipCode.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = string.Empty });
            _zipCode.Validations.Add(new IsValidFiveDigitZipCodeRule<string> { ValidationMessage = string.Empty });

            _mobile.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please provide your mobile number" });
            _mobile.Validations.Add(new IsValidMobilePhoneNumberRule<string> { ValidationMessage = "Please provide your mobile number" });
        }

        #endregion

        /// <summary>
        /// Only field validity matters here; AuthorizeCheck and the page 1 values are not checked.
        /// </summary>
        private bool CanSubmit()
        {
            return Validate(false);
        }

        /// <summary>
        /// Short-circuits: once a field fails, the later fields are not validated, so their error
        /// state is left as it was.
        /// </summary>
        private bool Validate(bool keepState = true)
        {
            return Email.Validate(keepState)
                   && ConfirmEmail.Validate(keepState)
                   && ZipCode.Validate(keepState)
                   && Mobile.Validate(keepState);
        }

        #region Error Handling

        /// <summary>
        /// Marks each known field invalid and shows the server message as its error. Page 1 fields
        /// and the SMS flag are ignored because this page has no control for them. Any other field
        /// is collected, and if there is at least one, a single generic warning appears; the
        /// collected text itself is not shown. A null list does nothing.
        /// </summary>
        private void ValidateErrorMessages(List<ErrorMessageDTO> errorList)
        {
            if (errorList != null)
            {
                var errors = new StringBuilder();

                foreach (var item in errorList)
                {
                    // For example, an item with field "phone" or "mobilePhone" and message M makes
                    // Mobile invalid with the single error M.
                    switch (item.field)
                    {
                        case "emailAddress":
                            Email.IsValid = false;
                            Email.SetErrors(new List<string> { item.message });
                            break;

                        case "phone":
                        case "mobilePhone":
                            Mobile.IsValid = false;
                            Mobile.SetErrors(new List<string> { item.message });
                            break;

                        case "zipCode":
                            ZipCode.IsValid = false;
                            ZipCode.SetErrors(new List<string> { item.message });
                            break;

                        case "authorizeSms":
                        case "dobData":
                        case "dobDate":
                        case "firstName":
                        case "gender":
                        case "lastName":
                            break;

                        default:
                            errors.AppendLine($"Field: {item.field} - Code: {item.code} - Message: {item.message}");
                            break;
                    }
                }

                if (errors.Length > 0)
                    _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept");
            }
        }

        /// <summary>
        /// An array is converted to error DTOs: a non-empty list goes to field mapping, and an
        /// empty one shows the generic warning. An object is accepted without any message, and any
        /// other value shows the warning. Returns true only for an object.
        /// </summary>
        private async Task<bool> ValidateResponseObject(object response)
        {
            if (response is JArray errorsArray)
            {
                var errorList = errorsArray.ToObject<List<ErrorMessageDTO>>();

                if (errorList.Count > 0)
                    ValidateErrorMessages(errorList);
                else
                    await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept");
            }

            else if (response is JObject)
            {    
            }
            else
                await _popupMessageService.WarningMessage("We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100.", "Accept");

            return response is JObject;
        }
        #endregion
    }
}
