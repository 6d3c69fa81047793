/*
 * Signs a user in against the non-authentication backend and keeps the resulting session in secure
 * storage. ExecuteLogin replays the cached User and Password and then routes by the login
 * response: new users go to a confirmation page, a terms-and-conditions event waits for acceptance
 * through a popup callback, a VERIFY_PROFILE event leads to one-time verification, and every other
 * login saves the session and goes home. The last response is held in _loginResponse, which
 * SaveInfoKey and the terms callback read later, so it must still belong to the current login when
 * they run. Separate paths handle enrollment login, social login, password reset, the
 * remember-password flag and logout cleanup.
 */
namespace TalroNor.Services
{
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using ZalteRio.Models.NonAuthentication;
    using Prism.Unity;
    using TalroNor.Interfaces.CustomerJourney;
    using TalroNor.Common.Services.Notifications;
    using TalroNor.Common.Services.Utils;
    using System.Collections.Generic;
    using System.Linq;
    using ZalteRio.Models.RequestObjects;
    using ZalteRio.Exceptions;
    using TalroNor.Helpers;
    using TalroNor.CORE.Interfaces.Enrollment;
    using Newtonsoft.Json.Linq;
    using TalroNor.Resources;
    using Plugin.Fingerprint.Abstractions;
    using ZalteRio.Interfaces;
    using ZalteRio.Models.MyProfile;
    using TalroNor.Common.DTOs;
    using TalroNor.CORE.Interfaces;
    using TalroNor.Interfaces;
    using TalroNor.CORE.Enums;
    using ZalteRio.Models.GeneralAuthentication;
    using TalroNor.CORE.Models.RequestObjects.NonAuthentication;
    using TalroNor.CORE.Interfaces.Storage;

    public class AuthenticationService : IAuthenticationService
    {
        #region Implement AuthenticationService Memebers
        /// <summary>
        /// These hold the pax id and terms program id from the last login that raised a terms
        /// event. They stay here until ProceedTermsAndConditions runs, and a later ExecuteLogin
        /// overwrites them.
        /// </summary>
        private int _tempPaxId;
        private int _tempNumberTermsAndConditions;
        private readonly TalroNor.CORE.Interfaces.IPushwooshService _pushwooshService;
        /// <summary>
        /// Holds the response of the most recent Login call. SaveInfoKey, SaveInfoKeyEnrollment and
        /// the terms callback read it here instead of taking it as a parameter.
        /// </summary>
        private LoginResponse _loginResponse;
        private readonly INonAuthentication _nonAuthService;

        public AuthenticationService(
            TalroNor.CORE.Interfaces.IPushwooshService pushwooshService, INonAuthentication nonAuthService,
            TalroNor.CORE.Interfaces.IMyProfileService myProfileService, IAppNavigationService appNavigationService,
            TalroNor.CORE.Interfaces.ISecureStorageService secureStorageService,
            IAppNotificationsService appNotificationsService, IFullProfileService fullProfileService, IPopupMessageService popupMessageService,
            INavigationService navigationService, IAppLoggerService appLoggerService, IBiometricsService biometricsService,
            ICustomerMilestoneService customerMilestoneService, IEnrollmentService enrollmentService,
            ILocalStorageService localStorageService)
        {
            this._pushwooshService = pushwooshService;
            this._nonAuthService = nonAuthService;
            _myProfileService = myProfileService;
            _appNavigationService = appNavigationService;
            _secureStorageService = secureStorageService;
            _appNotificationsService = appNotificationsService;
            _fullProfileService = fullProfileService;
            _popupMessageService = popupMessageService;
            _navigationService = navigationService;
            _appLoggerService = appLoggerService;
            _enrollmentService = enrollmentService;
            _customerMilestoneService = customerMilestoneService;
            _biometricsService = biometricsService;
            _localStorageService = localStorageService;
        }

        private string user = string.Empty;
        private string password = string.Empty;
        private readonly TalroNor.CORE.Interfaces.IMyProfileService _myProfileService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly TalroNor.CORE.Interfaces.ISecureStorageService _secureStorageService;
        private readonly IAppNotificationsService _appNotificationsService;
        private readonly IFullProfileService _fullProfileService;
        private readonly IPopupMessageService _popupMessageService;
        private readonly INavigationService _navigationService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly IEnrollmentService _enrollmentService;
        private readonly ICustomerMilestoneService _customerMilestoneService;
        private readonly IBiometricsService _biometricsService;
        private readonly ILocalStorageService _localStorageService;

        /// <summary>
        /// Replays the credentials cached under User and Password. The routing checks run in a
        /// fixed order and each branch returns. A new user therefore never reaches the terms check,
        /// and a response with both a terms event and VERIFY_PROFILE takes the terms branch. Only
        /// HttpServerException is caught here. Any other exception, such as a missing cached value
        /// reaching Trim, goes to the caller.
        /// </summary>
        public async Task ExecuteLogin(INavigationService NavigationService, IPageDialogService PageDialogService)
        {
            try
            {
                var userCache = await SecureStorage.GetAsync("User");
                var passwordCache = await SecureStorage.GetAsync("Password");

                var passwordString = passwordCache.Trim();
                // The user name gets the CNS: prefix unless it already has one or is admin; the
                // password is only trimmed.
                var userString = CNSConverter(userCache.Trim());

                var userLogin = new UserLoginCredentials()
                {
                    password = passwordString,
                    userName = userString
                };

                _loginResponse = new LoginResponse();
                _loginResponse = await _nonAuthService.Login(userLogin);

                // A null response means the login was refused, so an alert is shown and the app
                // returns to the login page.
                if (_loginResponse != null)
                {
                    if (_loginResponse.newUser)
                    {
                        // A new user's token is kept under abandonAuthToken rather than authToken,
                        // and SetLoginData is skipped, so no session keys are written on this
                        // path.
                        await SecureStorage.SetAsync("abandonAuthToken", _loginResponse.authToken);

                        // Lower-casing before the replace strips both CNS: and cns: prefixes; for
                        // example, CNS:Ana becomes ana.
                        var email = _loginResponse.userName.ToLower().Replace("cns:", string.Empty);
                        await NavigateToConfirmationPage(email);

                        return;
                    }

                    // Any event that contains TERMS_AND_CONDITIONS matches, and the first such
                    // event supplies the program id.
                    if (_loginResponse.events.Any(i => i.Contains("TERMS_AND_CONDITIONS")))
                    {
                        // TERMS_AND_CONDITIONS_12 yields 12; if the remainder isn't a number,
                        // TryParse leaves programId at 0.
                        int.TryParse(_loginResponse.events.FirstOrDefault(i => i.Contains("TERMS_AND_CONDITIONS")).Replace("TERMS_AND_CONDITIONS_", string.Empty), out var programId);

                        // The token is stored before acceptance, through the storage service
                        // rather than SecureStorage directly.
                        await _secureStorageService.SetAsync("authToken", _loginResponse.authToken);

                        _tempNumberTermsAndConditions = programId;
                        _tempPaxId = _loginResponse.pax.paxId;

                        // The ids are parked in fields because the callback takes no arguments.
                        // Acceptance continues in ProceedTermsAndConditions, and this method
                        // returns without navigating.
                        Action TermsAgreed = new Action(ProceedTermsAndConditions);
                        await _popupMessageService.AcceptTermsAndConditions(TermsAgreed, null);
                        return;
                    }

                    if (_loginResponse.events.Any(i => i == "VERIFY_PROFILE"))
                    {
                        await SetLoginData();
                        await _appNavigationService.NavigateTo(NavigationService, "/OneTimeVerificationContent", false);
                        return;
                    }

                    var isInWelcomeLoginEvent = _loginResponse.events.Any(i => i == "WELCOME_LOGIN_EVENT");
                    // The flag is written on every login that gets this far, so a login without
                    // the event resets it to false.
                    Preferences.Set("WELCOME_LOGIN_EVENT", isInWelcomeLoginEvent);

                    await SetLoginData();

                    await GoToHomePage();
                }
                else
                {
                    await PageDialogService.DisplayAlertAsync("Login", "Access Denied", "OK");

                    await GoToLoginPage(NavigationService);
                }
            }
            catch (HttpServerException hx)
            {
                await PageDialogService.DisplayAlertAsync("Alert", hx.UserMessage, "OK");
            }
        }

        /// <summary>
        /// Callback for the terms popup. It sends the acceptance with the parked ids, then saves
        /// the session from _loginResponse and goes home. Errors are logged and not rethrown, so
        /// when acceptance fails no session keys are saved and no navigation happens.
        /// </summary>
        private async void ProceedTermsAndConditions()
        {
            try
            {
                var newRequest = new Dictionary<string, object>
                {
                    { "paxId", _tempPaxId },
                    { "programId", _tempNumberTermsAndConditions}
                };

                await _enrollmentService.AcceptTermsAndConditionsFor(newRequest, _tempPaxId.ToString(), _tempNumberTermsAndConditions.ToString());

                await SetLoginData();
                await GoToHomePage();
            }
            catch (HttpServerException hx)
            {
                _appLoggerService.AddError(hx);
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Runs after a successful login. It records the login and the milestone, then SaveInfoKey
        /// writes the session keys from _loginResponse, and finally the profile is loaded.
        /// </summary>
        private async Task SetLoginData()
        {
            await _appLoggerService?.LogSuccessfulLogin();
            await _customerMilestoneService?.SetSuccessfulLoginRateMilestone();
            await SaveInfoKey();
            await _myProfileService.LoadData();
        }

        /// <summary>
        /// Uses the injected navigation service, not the one passed to ExecuteLogin.
        /// </summary>
        private async Task GoToHomePage()
        {
            await _appNavigationService.NavigateFromLogin(_navigationService);
        }

        /// <summary>
        /// Navigates with the email and FlowType.Login as parameters, using the injected navigation
        /// service.
        /// </summary>
        private async Task NavigateToConfirmationPage(string email)
        {
            var navigationCode = new Dictionary<string, object>
            {
                { "email", email },
                { "flowType", FlowType.Login }
            };

            await _appNavigationService.NavigateTo(_navigationService, "/ConfirmationPage", navigationCode, false);
        }

        /// <summary>
        /// Strips the prefix and parses the rest; for example, TERMS_AND_CONDITIONS_7 gives 7.
        /// int.Parse throws a FormatException if the rest isn't numeric.
        /// </summary>
        private int GetTermsAndConditionNumber(string events)
        {
            return int.Parse(events.Replace("TERMS_AND_CONDITIONS_", ""));
        }

        /// <summary>
        /// Returns the first event, or empty text when there are no events. If reading the events
        /// throws, as with a null response or list, it logs the error and returns ERROR.
        /// </summary>
        private string EventsConverter(LoginResponse response)
        {
            try
            {
                if (response.events.Count.Equals(0))
                {
                    return "";
                }

                return string.IsNullOrEmpty(response.events[0].ToString()) ? "" : response.events[0].ToString();
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
                return "ERROR";
            }
        }

        /// <summary>
        /// Registration errors are rethrown to the caller.
        /// </summary>
        public async Task PushNotificationRegister()
        {
            try
            {
                await _appNotificationsService.Register();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The checks are case-insensitive: Admin is returned as is, cns:ana is left alone, and ana
        /// becomes CNS:ana.
        /// </summary>
        public string CNSConverter(string Mail)
        {
            if (Mail.ToLower().Equals("admin"))
            {
                return Mail;
            }
            else
            {
                if (Mail.ToLower().StartsWith("cns:")) { return Mail; }
                else { return "cns:".ToUpper() + Mail; }
            }
        }

        /// <summary>
        /// Replaces the session keys with those from the last login response. Every failure, such
        /// as a null pax, is rethrown to the caller, and keys may be left partly written.
        /// </summary>
        public async Task SaveInfoKey()
        {
            try
            {
                // Removing first means that if a later write fails, no stale value from an earlier
                // session remains under that key.
                SecureStorage.Remove("authToken");
                SecureStorage.Remove("paxId");
                SecureStorage.Remove("referralCode");

                await SecureStorage.SetAsync("authToken", _loginResponse.authToken);
                await SecureStorage.SetAsync("paxId", _loginResponse.pax.paxId.ToString());
                await SecureStorage.SetAsync("referralCode", _loginResponse.pax.controlNum.ToString());
                // Operations are stored as one comma-joined string; for example, read and write
                // become read,write.
                await Xamarin.Essentials.SecureStorage.SetAsync("operations", string.Join(",", _loginResponse.operations));

                // Marks the social network as inactive in local storage. SaveSocialData writes
                // false under the same key name, but through TalroNorSQLite.
                await _localStorageService.Add(new StoredValueDTO() { Key = "InactiveSocialNetwork", Value = "true" });
                await _myProfileService.LoadData();
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }


        /// <summary>
        /// Uses the navigation service the caller passes in.
        /// </summary>
        public async Task GoToLoginPage(INavigationService NavigationService)
        {
            await _appNavigationService.NavigateTo(NavigationService, "/Login", false);
        }

        #endregion Implement AuthenticationService Memebers

        /// <summary>
        /// Saves the login plus the session keys. The writes run in parallel after the removals;
        /// any exception is rethrown to the caller.
        /// </summary>
        public async Task SaveData(string email, string password, LoginResponse loginResponse)
        {
            try
            {
                SecureStorage.Remove("authToken");
                SecureStorage.Remove("paxId");
                SecureStorage.Remove("referralCode");
                SecureStorage.Remove("User");
                SecureStorage.Remove("Password");

                // Every SetAsync call starts while the list is built. A null pax therefore throws
                // after the User, Password and authToken writes have already begun.
                var saveDataTasks = new List<Task>
                {
                    SecureStorage.SetAsync("User", email),
                    SecureStorage.SetAsync("Password", password),
                    SecureStorage.SetAsync("authToken", loginResponse.authToken),
                    SecureStorage.SetAsync("paxId", loginResponse.pax.paxId.ToString()),
                    SecureStorage.SetAsync("referralCode", loginResponse.pax.controlNum),
                    SecureStorage.SetAsync("operations", string.Join(",", loginResponse.operations))
                };

                await Task.WhenAll(saveDataTasks);

                // The profile is loaded only after every write has completed.
                await _myProfileService.LoadData();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike SaveInfoKey, this overwrites authToken without removing it first and sets
        /// InactiveSocialNetwork to false. After loading the profile, it opens the Home tab with
        /// the caller's navigation service. Any exception is rethrown.
        /// </summary>
        public async Task SaveSocialData(INavigationService NavigationService, LoginResponse response)
        {
            try
            {
                SecureStorage.Remove("paxId");
                SecureStorage.Remove("referralCode");

                await SecureStorage.SetAsync("authToken", response.authToken);
                await SecureStorage.SetAsync("paxId", response.pax.paxId.ToString());
                await SecureStorage.SetAsync("referralCode", response.pax.controlNum.ToString());
                await SecureStorage.SetAsync("operations", string.Join(",", response.operations));

                await TalroNorSQLite.Insert.SaveKey("InactiveSocialNetwork", "false");
                await _myProfileService.LoadData();

                await _appNavigationService.NavigateTo(NavigationService, "/HamburguerMenu/TabNavigator?selectedTab=Home", false);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads EnablePass from TalroNorSQLite. True or true gives true, while a missing or
        /// unparsable value gives false.
        /// </summary>
        public async Task<bool> IsRememberPasswordEnabled()
        {
            bool.TryParse(await TalroNorSQLite.SelectFrom.GetKey("EnablePass"), out var enablePass);
            return enablePass;
        }

        /// <summary>
        /// Sends the reset with the token pulled out of a query string when needed. Only a JObject
        /// response triggers enrollment; its token is stored under authToken for the enrollment
        /// call and removed afterwards. Any exception is caught, and the method returns whatever
        /// responseObject held at that point: null if ResetPassword failed, or the server response
        /// if a later step failed.
        /// </summary>
        public async Task<object> DoResetPassword(string Password, string RegistrationToken, string userName)
        {
            object responseObject = null;

            try
            {
                var requestData = new ZalteRio.Models.RequestObjects.NonAuthentication.ResetPasswordDTO() { NewPassword = Password, ResetToken = ReplaceQueryToken(RegistrationToken), UserName = userName };

                // response object can be AuthTokenDTO or a JObject
                responseObject = await _nonAuthService.ResetPassword(requestData);

                if (responseObject is JObject)
                {
                    var response = (responseObject as JObject).ToObject<AuthTokenDTOResponse>();
                    await SecureStorage.SetAsync("authToken", response.authToken);

                    var tncRequest = new EnrollmentRequest()
                    {
                        HasAcceptedTermsAndConditions = true,
                        IsEnrolled = true
                    };

                    await _nonAuthService.Enrollment(tncRequest);
                    SecureStorage.Remove("authToken");
                }
            }
            catch (Exception)
            {
            }

            return responseObject;
        }

        /// <summary>
        /// Builds the same request that DoResetPassword builds inline.
        /// </summary>
        private ZalteRio.Models.RequestObjects.NonAuthentication.ResetPasswordDTO ComposeRequest(string Password, string RegistrationToken, string userName)
        {
            return new ZalteRio.Models.RequestObjects.NonAuthentication.ResetPasswordDTO()
            {
                NewPassword = Password,
                ResetToken = ReplaceQueryToken(RegistrationToken),
                UserName = userName
            };
        }

        /// <summary>
        /// Keeps the text after the last token=; for example, a=1&amp;token=abc gives abc. Null,
        /// blank, or text without token= is returned unchanged.
        /// </summary>
        private string ReplaceQueryToken(string registrationToken)
        {
            string resetToken = registrationToken;

            if (!string.IsNullOrWhiteSpace(registrationToken) && registrationToken.Contains("token="))
            {
                resetToken = registrationToken.Substring((registrationToken.LastIndexOf("token="))).Replace("token=", "");
            }

            return resetToken;
        }

        /// <summary>
        /// Builds the same terms-accepted enrollment request that DoResetPassword creates inline.
        /// </summary>
        private TalroNor.CORE.Models.RequestObjects.NonAuthentication.EnrollmentRequest ComposeTnCRequest()
        {
            return new TalroNor.CORE.Models.RequestObjects.NonAuthentication.EnrollmentRequest()
            {
                HasAcceptedTermsAndConditions = true,
                IsEnrolled = true
            };
        }

        #region Login Enrollment

        /// <summary>
        /// Nothing happens, not even an alert, when either value is empty. The email is sent as
        /// given, without the CNS: prefix. Any exception, whether from push registration, profile
        /// loading or navigation, ends in the same Access Denied alert.
        /// </summary>
        public async Task ExecuteLoginEnrollment(INavigationService NavigationService, IPageDialogService PageDialogService, string Email, string Password)
        {
            try
            {
                if (!string.IsNullOrEmpty(Email) && !string.IsNullOrEmpty(Password))
                {
                    var userLogin = new UserLoginCredentials()
                    {
                        password = Password,
                        userName = Email
                    };

                    _loginResponse = await _nonAuthService.Login(userLogin);

                    if (_loginResponse != null)
                    {
                        await SaveInfoKeyEnrollment();
                        await PushNotificationRegister();
                        await _myProfileService.LoadData();
                        // Navigation uses the caller's service, and this path makes no terms or
                        // new-user checks.
                        await _appNavigationService.NavigateTo(NavigationService, "/HamburguerMenu/TabNavigator", false);
                    }
                    else
                    {
                        await PageDialogService.DisplayAlertAsync("Login", "Access Denied", "OK");
                    }
                }
            }
            catch (Exception)
            {
                await PageDialogService.DisplayAlertAsync("Login", "Access Denied", "OK");
            }
        }

        /// <summary>
        /// Writes only authToken and paxId from _loginResponse. Errors are caught here, so
        /// ExecuteLoginEnrollment continues even if the keys weren't saved.
        /// </summary>
        public async Task SaveInfoKeyEnrollment()
        {
            try
            {
                await SecureStorage.SetAsync("authToken", _loginResponse.authToken);
                await SecureStorage.SetAsync("paxId", _loginResponse.pax.paxId.ToString());
            }
            catch (Exception ex)
            {

            }
        }

        #endregion Login Enrollment

        /// <summary>
        /// Tells the server only when a token is stored, then clears local state whether or not
        /// that call succeeded.
        /// </summary>
        public async Task Logout()
        {
            try
            {
                var authToken = await SecureStorage.GetAsync("authToken");

                if (authToken != null)
                {
                    await _nonAuthService.Logout();
                }
            }
            catch (Exception ex)
            {
                // let's ignore any error when logout
            }

            try
            {
                // Clears the session dates, the token and the biometrics data, then the full
                // profile, the profile and the notification inbox, in that order.
                _secureStorageService.RemoveAsync("startDate");
                _secureStorageService.RemoveAsync("endDate");
                _secureStorageService.RemoveAsync("authToken");
                _biometricsService.RemoveBiometricsData();

                // Both clear helpers catch and report their own errors, so the inbox is still
                // cleared when one of them fails. An inbox failure is reported by the outer catch.
                await ClearFullProfile();
                await ClearProfile();
                await _appNotificationsService.ClearInboxData();
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        private async Task ClearProfile()
        {
            try
            {
                await _myProfileService.ClearData();
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        private async Task ClearFullProfile()
        {
            try
            {
                await _fullProfileService.ClearPersonalData();
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// Replaces the EnablePass key by deleting it and then inserting it, each on a background
        /// thread, one after the other. Errors from either step are caught and not reported.
        /// </summary>
        public async Task SaveDBKeys(bool enablePass)
        {
            try
            {
                await Task.Run(() => TalroNorSQLite.DeleteFrom.DeleteKey("EnablePass"));
                await Task.Run(() => TalroNorSQLite.Insert.SaveKey("EnablePass", enablePass.ToString()));
            }
            catch (Exception ex)
            {

            }
        }
    }
}
