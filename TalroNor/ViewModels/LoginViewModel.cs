/*
 * Drives the sign-in page through three ways in. OnNavigatedTo keeps any survey group and name,
 * then either signs in with a link token or loads the form. LoadElements restores the remembered
 * e-mail and the biometrics switch, and may sign in with stored credentials once per view model.
 * Every password sign-in goes through SignIn. SignIn writes the credentials to secure storage,
 * lets the authentication service run the sign-in, and judges success by whether the stored
 * authToken changed. A success registers for push and opens any pending survey. Only Login then
 * stores the remember-me and biometrics choices.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces.Surveys;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Interfaces.CustomerJourney;
using TalroNor.Resources;
using Xamarin.Essentials;
using ZalteRio.Interfaces;
using ZalteRio.Models.NonAuthentication;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// Sign-in with e-mail and password (remember-me, biometrics) and the ways on from it. Opened
    /// by a sign-in link (token, tvid, requestFrom) it verifies the link and signs in; opened by a
    /// survey link (groupName, surveyName) it adds the member to the group and opens the survey
    /// once signed in.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly IBiometricsService _biometricsService;
        private readonly IExternalAuthenticationService _externalAuthenticationService;
        private readonly INonAuthentication _nonAuthService;
        private readonly IPopupMessageService _popupMessageService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly ISurveyService _surveyService;
        private readonly ICustomerMilestoneService _customerMilestoneService;

        /// <summary>
        /// _groupName and _surveyName come from a survey link and wait for a successful sign-in;
        /// _groupName is cleared once the survey opens.
        /// </summary>
        private string _email, _password, _errorMessage, _useBiometricsLabelText, _groupName, _surveyName;
        /// <summary>
        /// _biometricsAsked keeps the biometric prompt to one per view model, however often the
        /// form loads.
        /// </summary>
        private bool _saveCredentials, _saveBiometrics, _areBiometricsAvailable, _biometricsAsked;

        public string Email { get => _email; set => SetProperty(ref _email, value); }
        public string Password { get => _password; set => SetProperty(ref _password, value); }
        public bool SaveCredentials { get => _saveCredentials; set => SetProperty(ref _saveCredentials, value); }

        /// <summary>Biometric sign-in uses the stored e-mail, so turning it on also keeps remember-me on.</summary>
        public bool SaveBiometrics
        {
            get => _saveBiometrics;
            set
            {
                // SetProperty returns true only on a change, so only turning the switch on forces
                // remember-me on; turning it off leaves remember-me as it was.
                if (SetProperty(ref _saveBiometrics, value) && value) SaveCredentials = true;
                RaisePropertyChanged(nameof(EnableSaveCredentials));
            }
        }

        /// <summary>
        /// Locked while biometrics are on, so remember-me can't be turned off under them.
        /// </summary>
        public bool EnableSaveCredentials => !SaveBiometrics;
        public bool AreBiometricsAvailable { get => _areBiometricsAvailable; set => SetProperty(ref _areBiometricsAvailable, value); }
        public string UseBiometricsLabelText { get => _useBiometricsLabelText; set => SetProperty(ref _useBiometricsLabelText, value); }

        public string ErrorMessage
        {
            get => _errorMessage;
            set { SetProperty(ref _errorMessage, value); RaisePropertyChanged(nameof(HasErrorMessage)); }
        }

        public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

        public DelegateCommand LoginCommand { get; }
        public DelegateCommand ForgotPasswordCommand { get; }
        public DelegateCommand JoinNowCommand { get; }
        public DelegateCommand SignInWithoutPasswordCommand { get; }
        public DelegateCommand GoogleLoginCommand { get; }
        public DelegateCommand FacebookLoginCommand { get; }
        public DelegateCommand AppleLoginCommand { get; }

        public LoginViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IAuthenticationService authenticationService, IAppNavigationService appNavigationService,
            IBiometricsService biometricsService, IExternalAuthenticationService externalAuthenticationService,
            INonAuthentication nonAuthService, IPopupMessageService popupMessageService,
            IAppLoggerService appLoggerService, ISurveyService surveyService,
            ICustomerMilestoneService customerMilestoneService) : base(navigationService, pageDialogService)
        {
            _authenticationService = authenticationService;
            _appNavigationService = appNavigationService;
            _biometricsService = biometricsService;
            _externalAuthenticationService = externalAuthenticationService;
            _nonAuthService = nonAuthService;
            _popupMessageService = popupMessageService;
            _appLoggerService = appLoggerService;
            _surveyService = surveyService;
            _customerMilestoneService = customerMilestoneService;

            // Each command goes through the Command helper below.
            LoginCommand = Command(Login);
            ForgotPasswordCommand = Command(() => _appNavigationService.NavigateTo(NavigationService, "ForgotPassword"));
            JoinNowCommand = Command(() => _appNavigationService.GoToJoinNow(NavigationService));
            SignInWithoutPasswordCommand = Command(() => _appNavigationService.NavigateTo(NavigationService, "OneTimeLoginPage"));
            GoogleLoginCommand = Command(_externalAuthenticationService.GoogleLogin);
            FacebookLoginCommand = Command(_externalAuthenticationService.FacebookLogin);
            AppleLoginCommand = Command(_externalAuthenticationService.AppleLogin);
        }

        /// <summary>
        /// The action runs anew on each execution inside RunSafe, and the command is disabled while
        /// ViewModelBaseAllowTap is false.
        /// </summary>
        private DelegateCommand Command(Func<Task> action)
            => new DelegateCommand(async () => await RunSafe(action())).ObservesCanExecute(() => ViewModelBaseAllowTap);

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Missing parameters leave these null, which OpenSurvey treats as no survey.
            parameters.TryGetValue("groupName", out _groupName);
            parameters.TryGetValue("surveyName", out _surveyName);
            // OnNavigatedTo can't await, so the task is discarded and RunSafe takes its
            // exceptions. With a token the form isn't loaded at all, and a missing tvid or
            // requestFrom reaches SignInWithLink as null.
            _ = RunSafe(parameters.TryGetValue("token", out string token)
                ? SignInWithLink(token, parameters.GetValue<string>("tvid"), parameters.GetValue<string>("requestFrom"))
                : LoadElements());
        }

        /// <summary>
        /// Fills the e-mail when remember-me is on and, the first time the page shows with
        /// biometric sign-in on, signs in with the stored credentials once the finger is accepted.
        /// </summary>
        protected override async Task LoadElements()
        {
            SaveCredentials = await _authenticationService.IsRememberPasswordEnabled();
            // An e-mail already in the field is kept.
            if (SaveCredentials && string.IsNullOrEmpty(Email))
                Email = await SecureStorage.GetAsync("User");
            UseBiometricsLabelText = await SystemSpecifications.GetBiometricTypeText();
            // An empty label text means the device offers no biometrics.
            AreBiometricsAvailable = !string.IsNullOrEmpty(UseBiometricsLabelText);
            // The service is asked only when biometrics are available.
            SaveBiometrics = AreBiometricsAvailable && await _biometricsService.UserHasBiometricsEnabled();
            if (SaveBiometrics && !_biometricsAsked)
            {
                // Set before the prompt, so a load that runs again while the prompt is open, or
                // after it was refused, doesn't prompt again.
                _biometricsAsked = true;
                if (await _biometricsService.RequestBiometrics())
                {
                    var credentials = await _biometricsService.GetCredentials();
                    // Stored credentials sign in directly through SignIn, and the choices Login
                    // saves afterwards are left as they are.
                    await SignIn(credentials.userName, credentials.password);
                }
            }
        }

        private async Task Login()
        {
            // A blank or whitespace e-mail counts as missing, but only an empty password does; a
            // password of spaces goes on to sign-in.
            ErrorMessage = string.IsNullOrWhiteSpace(Email) || string.IsNullOrEmpty(Password) ? "Please enter your email address and password." : null;
            // The e-mail is trimmed for sign-in, and the password is sent as typed.
            if (HasErrorMessage || !await SignIn(Email.Trim(), Password))
                return;
            // Saved only after a successful sign-in.
            await _authenticationService.SaveDBKeys(SaveCredentials);
            // With biometrics on, the trimmed e-mail and the password are kept for the next
            // biometric sign-in; with them off, any stored biometrics data is removed.
            if (SaveBiometrics)
                await _biometricsService.SaveCredentials(Email.Trim(), Password);
            else
                _biometricsService.RemoveBiometricsData();
        }

        /// <summary>
        /// AuthenticationService signs in with the credentials stored under "User" and "Password"
        /// and routes on by itself; a new session token tells that the server let the member in.
        /// </summary>
        private async Task<bool> SignIn(string user, string password)
        {
            // The token before sign-in, to compare with the one after.
            var token = await SecureStorage.GetAsync("authToken");
            // ExecuteLogin reads these entries, so they are written first, even for credentials
            // that may be refused.
            await SecureStorage.SetAsync("User", user);
            await SecureStorage.SetAsync("Password", password);
            await _authenticationService.ExecuteLogin(NavigationService, PageDialogService);
            var newToken = await SecureStorage.GetAsync("authToken");
            // No token, or the same token as before, counts as a refused sign-in: if a token was
            // already stored and the server refused, the unchanged value returns false.
            if (newToken == null || newToken == token)
                return false;
            // Not while the terms popup waits for an answer: the member is not in yet.
            if (!PopupNavigation.Instance.PopupStack.Any())
            {
                await _authenticationService.PushNotificationRegister();
                await OpenSurvey();
            }
            return true;
        }

        /// <summary>
        /// The link's token is exchanged for a sign-in token, and that for a session; a link that
        /// was used or has expired shows the timed-out message and stays here.
        /// </summary>
        private async Task SignInWithLink(string token, string tvid, string requestFrom)
        {
            // Stays null unless both exchanges succeed.
            LoginResponse login = null;
            try
            {
                // A missing or non-numeric tvid leaves methodId at 0.
                int.TryParse(tvid, out var methodId);
                // A response that isn't a JSON object, or has no authToken, leaves login null and
                // ends in the timed-out message.
                var authToken = (await _nonAuthService.VerifyMagicLink(token, methodId, requestFrom) as JObject)?["authToken"]?.ToString();
                if (!string.IsNullOrEmpty(authToken))
                    login = (await _nonAuthService.LoginJWT(authToken) as JObject)?.ToObject<LoginResponse>();
            }
            catch (Exception ex)
            {
                // Failures are only logged; the null login below turns them into the timed-out
                // message.
                PrintExceptions(ex);
            }

            if (string.IsNullOrEmpty(login?.authToken))
            {
                await _popupMessageService.CustomMessage(TextResources.Oops.ToUpper(), TextResources.ItLooksLinkTimedOutStripe, TextResources.BackToSignIn, "warning.png");
                return;
            }
            // True only when the response's events include WELCOME_LOGIN_EVENT; a null list stores
            // false.
            Preferences.Set("WELCOME_LOGIN_EVENT", login.events?.Contains("WELCOME_LOGIN_EVENT") == true);
            await _appLoggerService.LogSuccessfulLogin();
            await _customerMilestoneService.SetSuccessfulLoginRateMilestone();
            // Link sign-in has no e-mail or password, so empty strings are saved with the session.
            await _authenticationService.SaveData(string.Empty, string.Empty, login);
            await _authenticationService.PushNotificationRegister();
            // Remember-me is not kept for a link sign-in.
            await _authenticationService.SaveDBKeys(false);
            await _appNavigationService.NavigateFromLogin(NavigationService);
        }

        private async Task OpenSurvey()
        {
            // Without a group name, no survey is involved.
            if (string.IsNullOrEmpty(_groupName))
                return;
            var surveyId = await _surveyService.AddUserToSurveyGroup(await GetPaxId(), _groupName, _surveyName);
            // Cleared before navigating, so a later sign-in on this page doesn't add the member to
            // the group again.
            _groupName = null;
            await NavigationService.NavigateAsync("SurveyPage", new NavigationParameters { { "surveyId", surveyId } });
        }
    }
}
