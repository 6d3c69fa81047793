/*
 * Signs a user in through Facebook, Google or Apple, turns the provider's profile into a
 * SocialMediaUser, and hands it to LoginOrRegister. LoginOrRegister asks the enrollment service
 * what to do next and navigates to the matching page. Facebook, and Google on iOS, use
 * WebAuthenticator with a random state value that must come back unchanged. Google on Android uses
 * Xamarin.Auth and continues in a Completed handler after GoogleLogin has returned, while Apple
 * goes through a platform sign-in service. Every path writes the shared fields _socialMediaType
 * and _socialMediaUser before calling LoginOrRegister, so one login has to finish before another
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Enrollment;
using TalroNor.CORE.Models.NonAuthentication;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Views;
using Newtonsoft.Json;
using TalroNor.Validations;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.FacebookClient;
using Newtonsoft.Json.Linq;
using Acr.UserDialogs;
using TalroNor.CORE.Interfaces.Storage;
using ZalteRio.Interfaces;
using ZalteRio.Models.NonAuthentication;
using IdentityModel.Client;
using Prism.Navigation;
using TalroNor.CORE.Enums;
using TalroNor.Common.Services.Utils;
using ZalteRio.Exceptions;
using TalroNor.Common.Enums;
using TalroNor.Common.DTOs;
using TalroNor.Interfaces.CustomerJourney;

namespace TalroNor.Services
{
    public class ExternalAuthenticationService : IExternalAuthenticationService
    {
        // The providers' hosts; settings can point them elsewhere.
        public static string GoogleAccountsUrl = "https://accounts.google.com", GoogleOAuth2Url = "https://oauth2.googleapis.com",
            GoogleApisUrl = "https://www.googleapis.com", FacebookGraphUrl = "https://graph.facebook.com";

        /// <summary>
        /// _tempPaxId and _tempNumberTermsAndConditions carry the pax id and program id from
        /// LoginOrRegister to ProceedTermsAndConditions, which the popup calls later with no
        /// arguments.
        /// </summary>
        private int _tempPaxId;
        private int _tempNumberTermsAndConditions;
        /// <summary>
        /// Holds Facebook, Google or Apple. It is sent to UserEventResponse, used in log event
        /// names and saved for self enrollment.
        /// </summary>
        private string _socialMediaType;
        private HttpClient _clientData;
        private HttpResponseMessage _responseGoogle;
        /// <summary>
        /// Profile of the current login, filled by whichever provider path ran last and read by
        /// LoginOrRegister.
        /// </summary>
        private SocialMediaUser _socialMediaUser;
        private GoogleCompleteProfileClass _googleCompletedData;
        private readonly ISecureStorageService _secureStorageService;
        private readonly IEnrollmentService _enrollmentService;
        private readonly IPopupMessageService _popupMessageService;
        private readonly INonAuthentication _nonAuthentication;
        private readonly INavigationService _navigationService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly ILocalStorageService _localStorageService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly ICustomerMilestoneService _customerMilestoneService;

        /// <summary>
        /// Resolved as a global instance from the Xamarin.Forms DependencyService in the
        /// constructor, not injected like the other services.
        /// </summary>
        private IAppleSignInService _appleService;

        string access_token_google = string.Empty;
        string id_token_google = string.Empty;
        /// <summary>
        /// Token response of the most recent iOS Google code exchange.
        /// </summary>
        GoogleTokens tokens;

        public ExternalAuthenticationService(
            IEnrollmentService enrollmentService,
            IPopupMessageService popupMessageService,
            INonAuthentication nonAuthentication,
            ISecureStorageService secureStorageService,
            INavigationService navigationService,
            ILocalStorageService localStorageService,
            ICustomerMilestoneService customerMilestoneService,
            IAppNavigationService appNavigationService,
            IAppLoggerService appLoggerService)
        {
            _navigationService = navigationService;
            _enrollmentService = enrollmentService;
            _popupMessageService = popupMessageService;
            _nonAuthentication = nonAuthentication;
            _secureStorageService = secureStorageService;
            _localStorageService = localStorageService;
            _customerMilestoneService = customerMilestoneService;
            _appNavigationService = appNavigationService;
            _appLoggerService = appLoggerService;
            _appleService = DependencyService.Get<IAppleSignInService>(DependencyFetchTarget.GlobalInstance);
        }

        /// <summary>
        /// Exceptions from the web flow are logged and also sent as an analytics event carrying
        /// their message; nothing is rethrown to the caller.
        /// </summary>
        public async Task FacebookLogin()
        {
            _socialMediaType = "Facebook";
            try
            {
                await FacebookLoginWeb();
            }
            catch(Exception ex)
            {
                _appLoggerService.AddError(ex);
                AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Login", $"General Exception: {ex.Message}");
            }
        }

        //Facebook we only login with browser
        private async Task FacebookLoginWeb()
        {
            try
            {
                // This local hides the field of the same name, so the Facebook flow leaves
                // _clientData as it was.
                HttpClient _clientData = new HttpClient();
                var _settings = new JsonSerializerSettings();
                _settings.NullValueHandling = NullValueHandling.Ignore;

                string access_token_fb = string.Empty;

                // The state goes out in the authorize request and must match the one in the
                // callback; on a mismatch or a missing value the method returns without signing
                // in.
                string fbState = CreateState();
                WebAuthenticatorResult result = await Xamarin.Essentials.WebAuthenticator.AuthenticateAsync(new Uri($"{FacebookGraphUrl}/oauth/authorize?client_id=YOUR-FACEBOOK-APP-ID&redirect_uri=fbYOUR-FACEBOOK-APP-ID://authorize/&scope=email&state={fbState}"), new Uri("fbYOUR-FACEBOOK-APP-ID://authorize/"));

                if (!IsExpectedState(result, fbState))
                {
                    return;
                }

                // Trades the authorization code from the callback for an access token. The three
                // GETs run one after another because each needs a value from the one before.
                var stringTokenData = await _clientData.GetStringAsync($"{FacebookGraphUrl}/v7.0/oauth/access_token?client_id=YOUR-FACEBOOK-APP-ID&redirect_uri=fbYOUR-FACEBOOK-APP-ID://authorize/&client_secret=YOUR-FACEBOOK-APP-SECRET&code={result.Properties["code"]}");

                FBAccessToken objTokenData = JsonConvert.DeserializeObject<FBAccessToken>(stringTokenData, _settings);
                access_token_fb = objTokenData.access_token;

                AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Access Token", string.IsNullOrEmpty(access_token_fb) ? "Empty" : "Received");

                //Get the id for the name
                var stringNameIdData = await _clientData.GetStringAsync($"{FacebookGraphUrl}/me?access_token={access_token_fb}");
                // The user id from /me is what the next request needs in its path to ask for name
                // and email fields.
                FBNameID NameObject = JsonConvert.DeserializeObject<FBNameID>(stringNameIdData, _settings);

                //Get the email_address
                var stringEmailData = await _clientData.GetStringAsync($"{FacebookGraphUrl}/{NameObject.id}?fields=first_name,gender,last_name,email&access_token={access_token_fb}");
                FBCompleteUserData objEmailData = JsonConvert.DeserializeObject<FBCompleteUserData>(stringEmailData.Replace("\\u0040", "@"), _settings);

                AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Email", objEmailData.email);

                // Birthday is set to the current time because none of these requests reads a
                // birthday.
                _socialMediaUser = new SocialMediaUser
                {
                    AuthToken = access_token_fb,
                    Email = objEmailData.email,
                    LastName = objEmailData.last_name,
                    Name = objEmailData.first_name,
                    Birthday = DateTime.Now
                };

                // LoginOrRegister() has already started running when RunSafe receives it; RunSafe
                // only decides whether to await it under the loading overlay.
                await RunSafe(LoginOrRegister());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private async Task FacebookLoginAndroidNative()
        {
            try
            {
                // Logging out first means RequestUserDataAsync starts with no active Facebook
                // session, so ActiveToken below comes from this request.
                CrossFacebookClient.Current.Logout();

                _socialMediaType = "Facebook";
                var _settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

                var responseMessage = await CrossFacebookClient.Current.RequestUserDataAsync(
                    new string[] { "email", "first_name", "gender", "last_name", "birthday" },
                    new string[] { "email", "user_birthday" });

                // Any status other than Completed ends in the generic warning popup.
                if (responseMessage.Status == FacebookActionStatus.Completed)
                {
                    FBCompleteUserData objCompleteData = JsonConvert.DeserializeObject<FBCompleteUserData>(responseMessage.Data, _settings);
                    _socialMediaUser = new SocialMediaUser
                    {
                        AuthToken = CrossFacebookClient.Current.ActiveToken,
                        Birthday = DateTime.Now,
                        Email = objCompleteData.email,
                        LastName = objCompleteData.last_name,
                        Name = objCompleteData.first_name
                    };

                    await RunSafe(LoginOrRegister());
                }
                else
                {
                    await _popupMessageService.WarningMessage("An error has ocurred, try again later.", "Accept");
                }
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        public async Task AppleLogin()
        {
            try
            {
                _socialMediaType = "Apple";
                await AppleLoginTask();
            }
            catch (Exception exc)
            {
                _appLoggerService.AddError(exc);
            }
        }

        public async Task AppleLoginTask()
        {
            try
            {
                // Exceptions from the sign-in or the login step are logged here, so AppleLogin's
                // own catch sees only what escapes this method.
                AppleAccount account = await _appleService.SignInAsync();
                _socialMediaUser = new SocialMediaUser
                {
                    AuthToken = account.AccessToken,
                    Email = account.Email,
                    Name = account.GivenName,
                    LastName = account.FamilyName,
                    Birthday = DateTime.Now

                };

                await Task.Delay(500);
                await RunSafe(LoginOrRegister());
            }
            catch (Exception exc)
            {
                _appLoggerService.AddError(exc);
            }
        }

        /// <summary>
        /// Exceptions raised before the Android handler is attached, or anywhere in the iOS flow,
        /// go to analytics; errors inside the Android handler are caught and logged there.
        /// </summary>
        public async Task GoogleLogin()
        {
            _socialMediaType = "Google";
            Account account = new Account();

            try
            {

                // Asks Google to revoke the token saved from an earlier login before a new one
                // starts; failures are only logged, so sign-in continues.
                await RevokeAcess();

                #region OfficialVersion
                WebAuthenticatorResult authResult;

                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    // Android uses Xamarin.Auth with the native UI and an empty client secret, and
                    // clears cookies before login.
                    string clientId = "YOUR-GOOGLE-ANDROID-CLIENT-ID.apps.googleusercontent.com";
                    string scope = "email profile openid";
                    Uri authorizeUri = new Uri(GoogleAccountsUrl + "/o/oauth2/auth");
                    Uri redirectUri = new Uri("com.googleusercontent.apps.YOUR-GOOGLE-ANDROID-CLIENT-ID:/oauthcallback");
                    Uri accessTokenUri = new Uri(GoogleOAuth2Url + "/token");

                    var auth = new OAuth2Authenticator(
                       clientId: clientId,
                       clientSecret: "",
                       scope: scope,
                       authorizeUrl: authorizeUri,
                       redirectUrl: redirectUri,
                       accessTokenUrl: accessTokenUri,
                       getUsernameAsync: null,
                       isUsingNativeUI: true)
                    {
                        AllowCancel = true,
                        ShowErrors = false,
                        ClearCookiesBeforeLogin = true
                    };

                    // The authenticator is kept in a static on App, and Completed is attached
                    // after Login is called. GoogleLogin returns right after this, and the rest of
                    // the flow runs inside the handler.
                    App.AuthenticationState = auth;
                    var presenter = new OAuthLoginPresenter();
                    presenter.Login(auth);
                    auth.Completed += async (sender, eventArgs) =>
                    {
                        try
                        {
                            // A cancelled or failed login leaves the handler without doing
                            // anything. On success the access token is saved under the key
                            // RevokeAcess reads, and then the profile is fetched.
                            if (eventArgs.IsAuthenticated)
                            {
                                account = eventArgs.Account;
                                await TalroNorSQLite.Insert.SaveKey("SocialMediaTokenRevoke", account.Properties["access_token"]);
                                await ContinueAndroidLogin(account);
                            }
                        }
                        catch (Exception ex)
                        {
                            _appLoggerService.AddError(ex);
                        }
                    };

                }
                else {
                    string googleState = CreateState();
                    // The authorize URL asks for an authorization code with a fresh nonce, and the
                    // state parameter is appended after URLCreator builds the rest.
                    authResult = await Xamarin.Essentials.WebAuthenticator.AuthenticateAsync(new Uri(URLCreator(GoogleAccountsUrl + "/o/oauth2/v2/auth", "YOUR-GOOGLE-IOS-CLIENT-ID.apps.googleusercontent.com", Util.GenerateNonce(), "code", "com.googleusercontent.apps.YOUR-GOOGLE-IOS-CLIENT-ID:/authorize/", "email profile openid") + "&state=" + googleState), new Uri("com.googleusercontent.apps.YOUR-GOOGLE-IOS-CLIENT-ID:/authorize/"));
                    if (!IsExpectedState(authResult, googleState))
                    {
                        return;
                    }
                    await ContinueiOSLogin(authResult);
                }
                #endregion
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }

        }

        private async Task RevokeAcess()
        {
            try
            {
                // Reads the token from the SQLite key store, which the Android path writes. The
                // POST is sent whatever value comes back, and its response is not checked.
                var savedToken = await TalroNorSQLite.SelectFrom.GetKey("SocialMediaTokenRevoke");
                HttpClient httpClient = new HttpClient();

                await httpClient.PostAsync(GoogleAccountsUrl + "/o/oauth2/revoke?token=" + savedToken, null);
            }
            catch (Exception exc)
            {
                _appLoggerService.AddError(exc);
            }

        }

        private async Task ContinueiOSLogin(WebAuthenticatorResult authResult)
        {

            try
            {
                _clientData = new HttpClient();
                var _settings = new JsonSerializerSettings();
                _settings.NullValueHandling = NullValueHandling.Ignore;

                var redirectUri = "com.googleusercontent.apps.YOUR-GOOGLE-IOS-CLIENT-ID:/authorize/";
                var clientId = "YOUR-GOOGLE-IOS-CLIENT-ID.apps.googleusercontent.com";

                // The code comes from the callback properties. The exchange sends all parameters
                // in the query string of a POST with no body and no client secret.
                string authcode = authResult?.Properties["code"];
                string tokenRequestURI = $"{GoogleAccountsUrl}/o/oauth2/token?code={authcode}&client_id={clientId}&redirect_uri={redirectUri}&grant_type=authorization_code";
                HttpResponseMessage responseMessage = await _clientData.PostAsync(tokenRequestURI, null);

                string tokenResponse = await responseMessage.Content.ReadAsStringAsync();
                tokens = JsonConvert.DeserializeObject<GoogleTokens>(tokenResponse, _settings);

                // The access token is used to read the email and names. The URL-decoded id token
                // becomes AuthToken, which LoginOrRegister stores as oAuthToken.
                HttpResponseMessage _response = await _clientData.GetAsync($"{GoogleApisUrl}/oauth2/v3/userinfo?access_token={tokens.access_token}&scope=https://www.googleapis.com/auth/userinfo.email https://www.googleapis.com/auth/userinfo.profile");
                _responseGoogle = _response;

                var stringData = await _responseGoogle.Content.ReadAsStringAsync();
                _googleCompletedData = JsonConvert.DeserializeObject<GoogleCompleteProfileClass>(stringData);
                _socialMediaUser = new SocialMediaUser
                {
                    AuthToken = System.Web.HttpUtility.UrlDecode(tokens.id_token),
                    Email = _googleCompletedData.email,
                    LastName = _googleCompletedData.family_name,
                    Name = _googleCompletedData.given_name,
                    Birthday = DateTime.Now
                };

                // Saves the id token under the revoke key name in Xamarin.Essentials
                // SecureStorage, a different store from the SQLite one RevokeAcess reads.
                await SecureStorage.SetAsync("SocialMediaTokenRevoke", _socialMediaUser.AuthToken);
                await RunSafe(LoginOrRegister());
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Android counterpart of ContinueiOSLogin: Xamarin.Auth has already exchanged the code, so
        /// both tokens come straight from the account properties. It has no catch of its own, so
        /// its exceptions reach the Completed handler, which logs them.
        /// </summary>
        private async Task ContinueAndroidLogin(Account authResult)
        {
            access_token_google = authResult?.Properties["access_token"];
            id_token_google = authResult?.Properties["id_token"];
            _clientData = new HttpClient();

            _responseGoogle = await _clientData.GetAsync($"{GoogleApisUrl}/oauth2/v3/userinfo?access_token={access_token_google}&scope=email profile openid");
            var stringData = await _responseGoogle.Content.ReadAsStringAsync();
            _googleCompletedData = JsonConvert.DeserializeObject<GoogleCompleteProfileClass>(stringData);
            _socialMediaUser = new SocialMediaUser
            {
                AuthToken = System.Web.HttpUtility.UrlDecode(id_token_google),
                Email = _googleCompletedData.email,
                LastName = _googleCompletedData.family_name,
                Name = _googleCompletedData.given_name,
                Birthday = DateTime.Now
            };

            await RunSafe(LoginOrRegister());
        }

        private static string CreateState()
        {
            // 32 random bytes encode to 44 Base64 characters ending in one '='. Trimming it and
            // swapping '+' and '/' for '-' and '_' gives a 43-character URL-safe value.
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static bool IsExpectedState(WebAuthenticatorResult result, string state)
        {
            // False when the result or its properties are null, when no state came back, or when
            // it differs in any character, since the comparison is ordinal and case-sensitive.
            return result?.Properties != null
                && result.Properties.TryGetValue("state", out var returnedState)
                && string.Equals(returnedState, state, StringComparison.Ordinal);
        }

        private String URLCreator(string authorizeURL, string clientID, string nonce, string responseType, string redirectUri, string scope)
        {
            string googleOauthURL = String.Empty;
            try
            {
                // RequestUrl.Create appends the parameters to the authorize URL as an encoded
                // query string; any exception is reported and yields an empty string.
                var request = new RequestUrl(authorizeURL);
                var dictionary = new Dictionary<string, string>();
                dictionary.Add("client_id", clientID);
                dictionary.Add("nonce", nonce);
                dictionary.Add("response_type", responseType);
                dictionary.Add("redirect_uri", redirectUri);
                dictionary.Add("scope", scope);
                googleOauthURL = request.Create(new Parameters(dictionary));
            }
            catch (Exception ex) {
                AnalyticsSender.SendException(ex);
                googleOauthURL = "";
            }
            return googleOauthURL;
        }

        private async Task LoginOrRegister()
        {
            try
            {
                // Clears both stored tokens, then saves the new provider token as oAuthToken
                // before UserEventResponse is called.
                _secureStorageService.RemoveAsync("oAuthToken");
                _secureStorageService.RemoveAsync("authToken");
                if (Device.RuntimePlatform == "iOS" && _socialMediaType == "Facebook")
                {
                    AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Login or Enrollment", $"Starting login or register");
                }

                _appLoggerService.AddEvent(CustomEvents.LoginInformationReceived, new KeyValuePair<string, string>(CustomParameters.LoginType, _socialMediaType));
                await SecureStorage.SetAsync("oAuthToken", _socialMediaUser.AuthToken);
                var _loginResponse = await _enrollmentService.UserEventResponse(_socialMediaType);

                if (_loginResponse != null)
                {
                    // A new user gets the returned token under abandonAuthToken and goes to the
                    // confirmation page. The user name is lowercased and loses its cns: prefix, so
                    // CNS:ABC becomes abc.
                    if (_loginResponse.newUser)
                    {
                        await SecureStorage.SetAsync("abandonAuthToken", _loginResponse.authToken);
                        var userName = _loginResponse.userName.ToLower().Replace("cns:", string.Empty);
                        await NavigateToConfirmationPage(userName);
                    }
                    else
                    {
                        _appLoggerService.AddEvent(CustomEvents.AccessTokenCreated, new KeyValuePair<string, string>("pax_Id", _loginResponse.pax.paxId.ToString()));
                        // Show acceptance terms and conditions if any
                        if (_loginResponse.events.Any(i => i.Contains("TERMS_AND_CONDITIONS")))
                        {
                            // The branches are checked in order: terms, self enrollment, profile
                            // verification, then normal login, so only the first matching event is
                            // acted on. Terms events match by substring: TERMS_AND_CONDITIONS_12
                            // yields program id 12, and a suffix that does not parse leaves 0.
                            string @event = _loginResponse.events.FirstOrDefault(i => i.Contains("TERMS_AND_CONDITIONS"));
                            int.TryParse(@event.Replace("TERMS_AND_CONDITIONS_", string.Empty), out int programId);
                            if (Device.RuntimePlatform == "iOS" && _socialMediaType == "Facebook")
                            {
                                AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Terms and Conditions", $"{@event}");
                            }
                            await _secureStorageService.SetAsync("authToken", _loginResponse.authToken);
                            // The ids go into fields because the Action handed to the popup takes
                            // no arguments; ProceedTermsAndConditions reads them when the user
                            // accepts.
                            _tempNumberTermsAndConditions = programId;
                            _tempPaxId = _loginResponse.pax.paxId;
                            Action acceptAction = new Action(ProceedTermsAndConditions);
                            await _popupMessageService.AcceptTermsAndConditions(acceptAction);
                        }
                        else if (_loginResponse.events.Any(i => i == "SELF_ENROLLMENT"))
                        {
                            if (Device.RuntimePlatform == "iOS" && _socialMediaType == "Facebook")
                            {
                                string @event = _loginResponse.events.FirstOrDefault(i => i == "SELF_ENROLLMENT");
                                AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Self Enrollment", $"{@event}");
                            }
                            // Self enrollment stores the provider name and the user's names before
                            // navigating to RegisterStep1. The email from the response attributes
                            // is preferred, and the provider's email is used when that one is
                            // null, empty or whitespace.
                            await _secureStorageService.SetAsync("SocialNetwork", _socialMediaType);
                            await _secureStorageService.SetAsync("SMFirstName", _socialMediaUser.Name);
                            await _secureStorageService.SetAsync("SMLastName", _socialMediaUser.LastName);
                            if (!string.IsNullOrWhiteSpace(_loginResponse.attributes?.email))
                            {
                                await _secureStorageService.SetAsync("SMEmail", _loginResponse.attributes.email);
                            }
                            else
                            {
                                await _secureStorageService.SetAsync("SMEmail", _socialMediaUser.Email);
                            }
                            await _navigationService.NavigateAsync("/RegisterStep1");
                        }
                        // Show verification content page if any
                        else if (_loginResponse.events.Any(i => i == "VERIFY_PROFILE"))
                        {
                            await SaveSocialData(_loginResponse);
                            await _appNavigationService.NavigateTo(_navigationService, "/OneTimeVerificationContent");
                        }
                        else
                        {
                            // Stores, as a boolean preference, whether the welcome event is
                            // present in the response.
                            Preferences.Set("WELCOME_LOGIN_EVENT", _loginResponse.events.Any(i => i == "WELCOME_LOGIN_EVENT"));
                            if (Device.RuntimePlatform == "iOS" && _socialMediaType == "Facebook")
                            {
                                AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Login Event", $"Empty");
                            }

                            // Records the successful login and the milestone before the session
                            // data is saved and the home page is shown.
                            await _appLoggerService?.LogSuccessfulLogin();
                            await _customerMilestoneService?.SetSuccessfulLoginRateMilestone();

                            _appLoggerService.AddEvent($"{_socialMediaType} Login", new KeyValuePair<string, string>("pax_Id", _loginResponse.pax.paxId.ToString()));
                            await SaveSocialData(_loginResponse);
                            await GoToHomePage();
                        }
                    }
                }
                else
                {
                    if (Device.RuntimePlatform == "iOS" && _socialMediaType == "Facebook")
                    {
                        AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Response", $"Response is null");
                    }
                    // A null response from the enrollment service ends in the generic warning,
                    // with no navigation.
                    await _popupMessageService.WarningMessage("An error has ocurred, try again later.", "Accept");
                }
            }
            catch (Exception ex)
            {
                if (Device.RuntimePlatform == "iOS" && _socialMediaType == "Facebook")
                {
                    AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Exception", $"{ex.Message}");
                }
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Called by the terms popup on acceptance. It posts the acceptance for the stored pax and
        /// program ids and then runs LoginOrRegister again, so the next server response picks the
        /// step that follows. As an async void method, its errors are logged here and never reach
        /// the popup.
        /// </summary>
        private async void ProceedTermsAndConditions()
        {
            try
            {
                var oReferralInfo = new Dictionary<string, object>();
                oReferralInfo.Add("paxId", _tempPaxId);
                oReferralInfo.Add("programId", _tempNumberTermsAndConditions);
                await _enrollmentService.AcceptTermsAndConditionsFor(oReferralInfo, _tempPaxId.ToString(), _tempNumberTermsAndConditions.ToString());

                await RunSafe(LoginOrRegister());
            }
            catch (HttpServerException hex)
            {
                _appLoggerService.AddError(hex);
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Parses the number after the TERMS_AND_CONDITIONS_ prefix. Unlike the TryParse in
        /// LoginOrRegister, a non-numeric remainder throws FormatException here.
        /// </summary>
        private int GetTermsAndConditionNumber(string events)
        {
            return int.Parse(events.Replace("TERMS_AND_CONDITIONS_", ""));
        }

        /// <summary>
        /// Returns the first event, an empty string when the list is empty, or ERROR when reading
        /// it throws, for example when events is null.
        /// </summary>
        private string EventsConverter(LoginResponse response)
        {
            try
            {
                if (response.events.Count.Equals(0))
                {
                    return "";
                }


                return (string.IsNullOrEmpty(response.events[0].ToString()) ? "" : response.events[0].ToString());
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
                return "ERROR";
            }
        }

        private async Task SaveSocialData(LoginResponse response)
        {
            try
            {
                _secureStorageService.RemoveAsync("paxId");
                _secureStorageService.RemoveAsync("referralCode");

                // The five writes are started together and awaited as one with Task.WhenAll.
                // Operations are joined with commas, so A and B are stored as A,B.
                var taskList = new List<Task>
                {
                    _secureStorageService.SetAsync("authToken", response.authToken)
                };
                taskList.Add(_secureStorageService.SetAsync("paxId", response.pax.paxId.ToString()));
                taskList.Add(_secureStorageService.SetAsync("referralCode", response.pax.controlNum.ToString()));
                taskList.Add(_localStorageService.Add(new StoredValueDTO() { Key = "InactiveSocialNetwork", Value = "false" }));
                taskList.Add(_secureStorageService.SetAsync("operations", String.Join(",", response.operations)));

                if (Device.RuntimePlatform == "iOS" && _socialMediaType == "Facebook")
                {
                    AnalyticsSender.LogEvent(ZalteRio.Commons.Strings.AppleFBTestAppCenterKey, "Facebook Terms and Conditions", $"{response.pax.paxId.ToString()}");
                }
                await Task.WhenAll(taskList);
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// The favorite specialist is loaded first, so navigation happens only after that call
        /// completes.
        /// </summary>
        private async Task GoToHomePage()
        {
            await _enrollmentService.LoadFavoriteSpecialist();
            await _appNavigationService.NavigateFromLogin(_navigationService);
        }

        /// <summary>
        /// Passes the email and the Mail flow type to the confirmation page as navigation
        /// parameters.
        /// </summary>
        private async Task NavigateToConfirmationPage(string email)
        {
            var oTermsInfo = new Dictionary<string, object>
            {
                { "email", email },
                { "flowType", FlowType.Mail }
            };
            await _appNavigationService.NavigateTo(_navigationService, "/ConfirmationPage", oTermsInfo);
        }


        /// <summary>
        /// True while RunSafe is awaiting a task; a call made during that time does not await its
        /// own task.
        /// </summary>
        public bool IsBusy { get; set; }

        /// <summary>
        /// Callers pass a task that has already started, so skipping it when busy does not stop it;
        /// it keeps running outside this wrapper. The finally block resets IsBusy and hides the
        /// overlay on every call, a skipped one included. Hiding before showing leaves a single
        /// loading overlay on screen.
        /// </summary>
        public async Task RunSafe(Task task, bool ShowLoading = true, string LoadingMessage = null)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    UserDialogs.Instance.HideLoading();
                    if (ShowLoading)
                        UserDialogs.Instance.ShowLoading(LoadingMessage ?? "Loading");
                    await task;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
            finally
            {
                IsBusy = false;
                UserDialogs.Instance.HideLoading();
            }
        }
    }

    /// <summary>
    /// Property names match the JSON fields of Google's token response, which Newtonsoft maps by
    /// name.
    /// </summary>
    public class GoogleTokens
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
        public string token_type { get; set; }
        public string id_token { get; set; }
    }
    public class FacebookEmail
    {
        public string First_Name { get; set; }
        public string Last_Name { get; set; }
        public string Email { get; set; }
    }
    /// <summary>
    /// Provider-neutral profile that each sign-in path fills before calling LoginOrRegister.
    /// </summary>
    public class SocialMediaUser
    {
        public string AuthToken { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public DateTime Birthday { get; set; }
    }
    public class FBAccessToken
    {
        public string access_token { get; set; }
    }
    public class FBNameID
    {
        public string id { get; set; }
    }
    /// <summary>
    /// Receives the Graph API fields; both the web and the Android native Facebook flows parse into
    /// it.
    /// </summary>
    public class FBCompleteUserData
    {
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
    }
    /// <summary>
    /// Receives the userinfo fields used for the profile; any other fields in the response have no
    /// property here and are ignored.
    /// </summary>
    public class GoogleCompleteProfileClass
    {
        public string email { get; set; }
        public string given_name { get; set; }
        public string family_name { get; set; }
    }
}
