/*
 * Sets up the Prism application: it registers services and navigation pages in the container,
 * prepares stored state at start-up and turns incoming app links into navigation. At start it
 * clears session values from secure storage, wipes local keys on a first install, starts App
 * Center, runs a one-time SQLite reset and, on iOS, records the tracking permission. Link handling
 * first resolves unrecognised iOS links through a GET request. It then keeps only hosts ending in
 * the production suffix, matches the path against the action strings and hands off to
 * OpenDeepLinkView, which builds parameters and navigates on the main thread. Several destinations
 * reach Login only through keys saved in SQLite, not through navigation parameters.
 */
using TalroNor.Helpers;
using TalroNor.Views;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Web;
using Xamarin.Forms;
using Xamarin.Auth;
using TalroNor.CORE;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Enums;
using static TalroNorSQLite.DeleteFrom;
using System.Net.Http;
using Xamarin.Essentials;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using Plugin.InputKit.Shared.Controls;
using CheckBox = Plugin.InputKit.Shared.Controls.CheckBox;
using Pushwoosh;
using TalroNor.Interfaces;
using Prism.Navigation;
using Prism.Mvvm;

namespace TalroNor
{
    public partial class App : PrismApplication
    {
        #region Variables
        /// <summary>
        /// Static, so one value is shared by the whole process. Nothing in this class reads or
        /// writes it.
        /// </summary>
        public static string IsiHTML;
        /// <summary>
        /// Static authenticator state shared across the process. This class never assigns it.
        /// </summary>
        public static OAuth2Authenticator AuthenticationState { get; set; }
        #endregion
        /// <summary>
        /// The platform initializer is handed to Prism so that a platform project can add its own
        /// registrations. It stays null when none is given.
        /// </summary>
        public App(IPlatformInitializer initializer = null) : base(initializer) { }

        /// <summary>
        /// The services the pages and view models take, and the pages under the names the app
        /// navigates to; view models that do not follow the Views.X / ViewModels.XViewModel
        /// convention are named here.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Every service here is a singleton: the container builds each one once, on first
            // resolve, and hands the same instance to every page and view model that asks for its
            // interface.
            containerRegistry.RegisterSingleton<Common.Services.Utils.IAppLoggerService, Services.Utils.AppLoggerService>();
            containerRegistry.RegisterSingleton<Common.Services.Notifications.IAppNotificationsService, CORE.Services.Notifications.AppNotificationsService>();
            containerRegistry.RegisterSingleton<Common.Repositories.IInboxMessagesRepository, SQLite.Repositories.InboxMessagesRepository>();
            containerRegistry.RegisterSingleton<Common.Repositories.IStoredValuesRepository, SQLite.Repositories.StoredValuesRepository>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.ISecureStorageService, Services.SecureStorageService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.IPushwooshService, CORE.Services.Notifications.PushwooshService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.IMyProfileService, CORE.Services.Profile.MyProfileService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.IImageService, Services.ImageService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.IImageCacheService, Services.ImageCacheService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.IPurchaseCertsServices, CORE.Services.PurchaseCerts.PurchaseCertsService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.IReferAFriendService, CORE.Services.ReferAFriend.ReferAFriendService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Contentful.IContentfulService, CORE.Services.Contentful.ContentfulService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Enrollment.IEnrollmentService, CORE.Services.Enrollment.EnrollmentService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Offers.IOffersService, CORE.Services.Offers.OffersService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Profile.IProfileAPIService, CORE.Services.Profile.ProfileAPIService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Rewards.IRewardsCertificatesService, CORE.Services.Rewards.RewardsCertificatesService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Rewards.IRewardsPointsService, CORE.Services.Rewards.RewardsPointsService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Storage.ILocalStorageService, CORE.Services.Storage.LocalStorageService>();
            containerRegistry.RegisterSingleton<CORE.Interfaces.Surveys.ISurveyService, CORE.Services.Surveys.SurveyService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.IEarnPoints, ZalteRio.Services.EarnPointsService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.IExternal, ZalteRio.Services.ExternalService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.IFindYourSpecialist, ZalteRio.Services.FindYourSpecialistService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.IGeneralAuthentication, ZalteRio.Services.GeneralAuthenticationService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.IHomePage, ZalteRio.Services.HomePageService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.IMyRewards, ZalteRio.Services.MyRewardsService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.INonAuthentication, ZalteRio.Services.NonAuthenticationService>();
            containerRegistry.RegisterSingleton<ZalteRio.Interfaces.IRedeemPoints, ZalteRio.Services.RedeemPointsService>();
            containerRegistry.RegisterSingleton<IActivitySummaryService, Services.ActivitySummaryService>();
            containerRegistry.RegisterSingleton<IAppNavigationService, Services.AppNavigationService>();
            containerRegistry.RegisterSingleton<IAuthenticationService, Services.AuthenticationService>();
            containerRegistry.RegisterSingleton<IAvailableCertificatesService, Services.AvailableCertificatesService>();
            containerRegistry.RegisterSingleton<IBiometricsService, Services.BiometricsService>();
            containerRegistry.RegisterSingleton<ICameraRollService, Services.CameraRollService>();
            containerRegistry.RegisterSingleton<ICameraService, Services.CameraService>();
            containerRegistry.RegisterSingleton<Interfaces.CustomerJourney.ICustomerMilestoneService, Services.CustomerJourney.CustomerMilestoneService>();
            containerRegistry.RegisterSingleton<IExternalAuthenticationService, Services.ExternalAuthenticationService>();
            containerRegistry.RegisterSingleton<IFullProfileService, Services.FullProfileService>();
            containerRegistry.RegisterSingleton<IGalleryService, Services.GalleryService>();
            containerRegistry.RegisterSingleton<IGeolocationService, Services.GeolocationService>();
            containerRegistry.RegisterSingleton<IHamburguerMenuService, Services.HamburguerMenuService>();
            containerRegistry.RegisterSingleton<IJoinNowService, Services.JoinNowService>();
            containerRegistry.RegisterSingleton<ILandingService, Services.LandingService>();
            containerRegistry.RegisterSingleton<IMapService, Services.MapService>();
            containerRegistry.RegisterSingleton<IPasswordService, Services.PasswordService>();
            containerRegistry.RegisterSingleton<IPictureService, Services.PictureService>();
            containerRegistry.RegisterSingleton<IPopupMessageService, Services.PopupMessageService>();
            containerRegistry.RegisterSingleton<ISpecialistFinderService, Services.SpecialistFinderService>();
            // This goes into the Xamarin.Forms DependencyService, not the Prism container. It can
            // only be obtained through DependencyService.Get, not through constructor injection.
            DependencyService.Register<Services.IAppleSignInService, Services.WebAppleSignInService>();

            // With no view model given, Prism finds the view model by naming convention. The page
            // is reached under its class name, so "/Landing" in OnInitialized resolves here.
            containerRegistry.RegisterForNavigation<Landing>();
            containerRegistry.RegisterForNavigation<Views.Login>();
            containerRegistry.RegisterForNavigation<ForgotPassword, ViewModels.ForgotPasswordViewModel>();
            containerRegistry.RegisterForNavigation<ForgotPasswordResult, ViewModels.ForgotPasswordResultViewModel>();
            containerRegistry.RegisterForNavigation<ResetPassword>();
            containerRegistry.RegisterForNavigation<PasswordPage>();
            containerRegistry.RegisterForNavigation<OneTimeLoginPage>();
            containerRegistry.RegisterForNavigation<Views.OneTimeVerification.OneTimeVerificationContent, ViewModels.OneTimeVerification.OneTimeVerificationViewModel>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.JoinNow>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.RegisterStep1>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.RegisterStep2>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.RegistrationErrorPage>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.ConfirmationPage>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.ConfirmationCodePage>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.ConfirmationByEmailPage>();
            containerRegistry.RegisterForNavigation<Views.SelfEnrollment.EnrollmentPassword>();
            containerRegistry.RegisterForNavigation<HamburguerMenu>();
            containerRegistry.RegisterForNavigation<CustomNavigationPage>();
            containerRegistry.RegisterForNavigation<TabNavigator>();
            // Home and Rewards are two pages bound to the same view model type.
            containerRegistry.RegisterForNavigation<Home, ViewModels.HomeRewardsViewModel>();
            containerRegistry.RegisterForNavigation<Views.Rewards, ViewModels.HomeRewardsViewModel>();
            containerRegistry.RegisterForNavigation<Offers, ViewModels.OffersViewModel>();
            containerRegistry.RegisterForNavigation<OfferDetails, ViewModels.OfferDetailsViewModel>();
            containerRegistry.RegisterForNavigation<Specialist>();
            // GalleryPage is registered twice: once under its class name and once under "Gallery",
            // so navigation by either name opens the same page.
            containerRegistry.RegisterForNavigation<Views.Gallery.GalleryPage, ViewModels.Gallery.GalleryViewModel>();
            containerRegistry.RegisterForNavigation<Views.Gallery.GalleryPage, ViewModels.Gallery.GalleryViewModel>("Gallery");
            containerRegistry.RegisterForNavigation<Views.Gallery.AddBeforePhotosContent, ViewModels.Gallery.AddBeforePhotosViewModel>();
            containerRegistry.RegisterForNavigation<Views.Gallery.SelectTreatmentDate, ViewModels.SelectTreatmentDateViewModel>();
            containerRegistry.RegisterForNavigation<Views.Gallery.CreateYourBeforeAndAfterPhotosContent, ViewModels.Gallery.CreateYourBeforeAndAfterPhotosViewModel>();
            containerRegistry.RegisterForNavigation<Views.Gallery.SkipAheadContent, ViewModels.SkipAheadViewModel>();
            containerRegistry.RegisterForNavigation<Views.Gallery.ViewAllYourEnteryGalleryContent, ViewModels.Gallery.ViewAllYourEnteryGalleryViewModel>();
            containerRegistry.RegisterForNavigation<Views.Partial.HereYourBeforeAfterMergedPhotosContent, ViewModels.HereYourBeforeAfterMergedPhotosViewModel>();
            containerRegistry.RegisterForNavigation<Views.ImageCropper.PhotoCroppingContent, ViewModels.PhotoCroppingViewModel>();
            containerRegistry.RegisterForNavigation<Views.Partial.ItemTreatmentDetails, ViewModels.Gallery.ItemTreatmentDetailsViewModel>();
            containerRegistry.RegisterForNavigation<ActivitySummary>();
            containerRegistry.RegisterForNavigation<AvailableCetificates, ViewModels.AvailableCertificatesViewModel>();
            containerRegistry.RegisterForNavigation<Views.BuyCertificates.PurchaseCertsPage, ViewModels.BuyCertificates.PurchaseCertsViewModel>();
            containerRegistry.RegisterForNavigation<Views.BuyCertificates.CompletePurchaseWeb, ViewModels.BuyCertificates.CompletePurchaseViewModel>();
            containerRegistry.RegisterForNavigation<ProfilePage, ViewModels.ProfileViewModel>();
            containerRegistry.RegisterForNavigation<EarnPointsWays, ViewModels.EarnPointsWaysViewModel>();
            containerRegistry.RegisterForNavigation<Views.Surveys.SurveyPage, ViewModels.Surveys.SurveyViewModel>();
            containerRegistry.RegisterForNavigation<Views.Surveys.SurveyHistoryPage, ViewModels.Surveys.SurveyHistoryPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.FAQPage, ViewModels.FAQViewModel>();
            containerRegistry.RegisterForNavigation<Views.ContentPages.ISIPage, ViewModels.ContentPages.ISIViewModel>();
            containerRegistry.RegisterForNavigation<Views.ContentPages.PrescribingPage, ViewModels.ContentPages.PrescribingPageModel>();
            containerRegistry.RegisterForNavigation<Views.ContentPages.TermsAndConditionsPage, ViewModels.ContentPages.TermsAndConditionsViewModel>();
            containerRegistry.RegisterForNavigation<Views.ContentPages.HIWPage>();
            containerRegistry.RegisterForNavigation<Views.ContentPages.StaticContentPage, ViewModels.ContentPages.StaticContentPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.ContentPages.StaticContentPageIOS, ViewModels.ContentPages.StaticContentPageViewModel>();
            containerRegistry.RegisterForNavigation<Inbox, ViewModels.InboxViewModel>();
            // These views are not navigation targets (partial views, popups, controls).
            // Registering them with the location provider lets view model autowiring attach the
            // named view model when they are created inside other pages.
            ViewModelLocationProvider.Register<Views.Partial.ChangeEmailView, ViewModels.Controls.ProfileChangeEmailViewModel>();
            ViewModelLocationProvider.Register<Views.Partial.ChangePasswordContent, ViewModels.Controls.ProfileChangePasswordViewModel>();
            ViewModelLocationProvider.Register<Views.Popups.PasswordConfirmationPopup, ViewModels.Controls.PasswordConfirmationPopupViewModel>();
            ViewModelLocationProvider.Register<Views.Partial.MainTitleHeader, ViewModels.Controls.MainTitleHeaderViewModel>();
            ViewModelLocationProvider.Register<Controls.SpecialistStripe, ViewModels.Controls.SpecialistStripeViewModel>();
        }

        /// <summary>
        /// Async void, so Xamarin.Forms does not wait for it. Its awaits run on after start-up
        /// returns, and an exception thrown here is not caught by the caller.
        /// </summary>
        protected override async void OnStart()
        {

            #region DeleteOldRecords
            // These three secure-storage entries are removed on every launch, so a stored token
            // and its date range never survive an app restart.
            Xamarin.Essentials.SecureStorage.Remove("authToken");
            Xamarin.Essentials.SecureStorage.Remove("startDate");
            Xamarin.Essentials.SecureStorage.Remove("endDate");
            // On the very first launch, everything in secure storage and every SQLite key is
            // wiped, so a fresh install starts with no stored values. The launch is then logged.
            if (VersionTracking.IsFirstLaunchEver)
            {
                Xamarin.Essentials.SecureStorage.RemoveAll();
                DeleteAllKeys();
                Container.Resolve<Common.Services.Utils.IAppLoggerService>()?.LogFirstAppLaunchEver();
            }

            // On the first launch of each new build, the login-count flags are reset to "false"
            // and "0", even for a user who has run an earlier build.
            if (VersionTracking.IsFirstLaunchForCurrentBuild)
            {
                await TalroNorSQLite.Insert.SaveKey("IsUserLoginSuccessfullyNTimesFlagged", "false");
                await TalroNorSQLite.Insert.SaveKey("AppLoginCount", "0");
            }
            #endregion

            #region AppCenter
            // The App Center secret string is built from three per-platform settings, for example
            // "android=...;uwp=...;ios=...". Analytics and Crashes are started together, so
            // exceptions reported after this point can be sent.
            AppCenter.Start($"android={AppSettingsManager.Settings["appCenter:appSecrets:android"]};" +
                   $"uwp={AppSettingsManager.Settings["appCenter:appSecrets:uwp"]};" +
                   $"ios={AppSettingsManager.Settings["appCenter:appSecrets:ios"]}",
                   typeof(Analytics), typeof(Crashes));
            #endregion
            // Not awaited: the one-time reset runs alongside the rest of OnStart, so the code
            // below does not wait for its deletes to finish.
            IsAppReset();
            // On iOS the tracking status is checked first. The system prompt is shown only when
            // the status is not already Granted, and the outcome is written to preferences through
            // HandleTracking either way.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                IAppTrackingTransparencyService attService = DependencyService.Get<IAppTrackingTransparencyService>();

                PermissionStatus result = await attService.CheckStatusAsync();
                if (result != PermissionStatus.Granted)
                {
                    // The callback runs when the user answers the prompt, so the preference may be
                    // written after OnStart has moved on.
                    await attService.RequestAsync(status => HandleTracking(status));
                }
                else
                {
                    HandleTracking(result);
                }
            }

            // Push registration runs on every start, after the tracking step.
            PushManager.Instance.Register();
            await Container.Resolve<Common.Services.Utils.IAppLoggerService>().LogAppOpen();
        }

        /// <summary>
        /// Stores true only for Granted. Denied, Restricted or Unknown all store false.
        /// </summary>
        private void HandleTracking(PermissionStatus status)
        {
            Preferences.Set("AppTrackingEnabled", status == PermissionStatus.Granted);
        }

        /// <summary>
        /// Uses the "SQLiteReset" key as a marker, so the full key wipe happens once per install:
        /// on the first run the key is missing, all keys are deleted and the marker is written.
        /// DeleteAllCerts, by contrast, runs on every start.
        /// </summary>
        private async void IsAppReset()
        {
            try
            {
                var isSQLiteReset = await TalroNorSQLite.SelectFrom.GetKey("SQLiteReset");
                if (string.IsNullOrEmpty(isSQLiteReset))
                {
                    DeleteAllKeys();
                    await TalroNorSQLite.Insert.SaveKey("SQLiteReset", "SQLiteReset");
                }
                // Certificates are deleted on every launch, whether or not the one-time reset ran.
                DeleteAllCerts();
            }
            catch (Exception ex)
            {
                // Any failure in the reset is only reported to analytics, so start-up continues.
                AnalyticsSender.SendException(ex);
            }
        }
        protected override void OnSleep()
        {
            base.OnSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override async void OnInitialized()
        {
            // Loads the XAML resources before anything is drawn, then sets the check box size for
            // every InputKit CheckBox in the app.
            InitializeComponent();
            CheckBox.GlobalSetting.Size = 18;
            // The leading "/" makes this an absolute navigation, which replaces the whole
            // navigation stack with Landing.
            await NavigationService.NavigateAsync("/Landing");
        }

        public async void NavigationToAuth()
        {
           // Absolute navigation: the current stack is replaced, so the user cannot go back to the
           // pages that were open before.
           await ((App)Application.Current).NavigationService.NavigateAsync("/MainPage");
        }
        /// <summary>
        /// Async void, so every failure must be caught inside. The try block reports any exception
        /// to analytics and drops the link.
        /// </summary>
        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            try
            {
                var _pathAction = ZalteRio.Commons.Strings.PathAction();
                // On iOS, a link whose path holds none of the known action strings is treated as a
                // link to be resolved. It is forced to https, requested, and replaced by the
                // address that request ended on, so that the matching below sees the real
                // destination path.
                if ("iOS" == Device.RuntimePlatform &&  !uri.AbsolutePath.Contains(_pathAction.registration) & !uri.AbsolutePath.Contains(_pathAction.forgotPassword) & !uri.AbsolutePath.Contains(_pathAction.Certificate) & !uri.AbsolutePath.Contains(_pathAction.dashboard) & !uri.AbsolutePath.Contains(_pathAction.offer) & !uri.AbsolutePath.Contains(_pathAction.specialist) & !uri.AbsolutePath.Contains(_pathAction.profile) & !uri.AbsolutePath.Contains(_pathAction.purchaseCert) &  !uri.AbsolutePath.Contains(_pathAction.ConfirmationByEmail ) & !uri.AbsolutePath.Contains(_pathAction.TermsAndConditions) & !uri.AbsolutePath.Contains(_pathAction.Survey))
                {
                    if (!uri.AbsoluteUri.Contains("https"))
                    {
                        var replacUrl = uri.ToString().Replace("http", "https");
                        uri = new Uri(replacUrl);
                    }
                    // With redirects followed by HttpClient, the returned string is the last
                    // address requested. An empty result keeps the original uri.
                    var fakeUrl = await MakeGetRequest(uri);
                    if (!string.IsNullOrEmpty(fakeUrl))
                    {
                        uri = new Uri(fakeUrl);
                    }
                }
                // Only hosts ending in the production suffix go on, compared without regard to
                // case. A link to any other host does nothing.
                if (!uri.Host.EndsWith(ZalteRio.Commons.Strings.MAIN_PROD_ENV, StringComparison.OrdinalIgnoreCase))
                    return;
                // Registration links open the password page in activation mode and stop here. No
                // other action is tested for them.
                if (uri.AbsolutePath.Contains(_pathAction.registration))
                {
                    OpenDeepLinkView(uri, "EnrollmentPassword", "token");
                    return;
                }
                else if (uri.AbsolutePath.Contains(_pathAction.forgotPassword))
                {
                    // Unlike registration, this branch does not return, so the if-chain below is
                    // still tested against the same path.
                    OpenDeepLinkView(uri, "ForgotPassword", "token");
                }
                // In this chain the first Contains match wins, in the order written, and only one
                // view is opened. A path matching none of them does nothing.
                if (uri.AbsolutePath.Contains(_pathAction.Certificate))
                {
                    OpenDeepLinkView(uri, "AvailableCetificates", "cert_params");
                }
                else if (uri.AbsolutePath.Contains(_pathAction.dashboard))
                {
                    OpenDeepLinkView(uri, "ActivitySummary", "ActivitySummary");
                }
                else if (uri.AbsolutePath.Contains(_pathAction.specialist))
                {
                    OpenDeepLinkView(uri, "Specialist", "specialist_params");
                }
                else if (uri.AbsolutePath.Contains(_pathAction.offer))
                {
                    OpenDeepLinkView(uri, "Offers", "promo_params");
                }
                else if (uri.AbsolutePath.Contains(_pathAction.profile))
                {
                    OpenDeepLinkView(uri, "ProfilePage", "profile_params");
                }
                else if (uri.AbsolutePath.Contains(_pathAction.purchaseCert))
                {
                    OpenDeepLinkView(uri, "PurchaseCertsPage", "PurchaseCertsPage");
                }
                else if (uri.AbsolutePath.Contains(_pathAction.body))
                {
                    OpenDeepLinkView(uri, "RegisterStep1", "refCode");
                }

                else if (uri.AbsolutePath.Contains(_pathAction.ConfirmationByEmail))
                {
                    // An empty parameter name is passed because this view builds its own
                    // parameters from the query instead.
                    OpenDeepLinkView(uri, "ConfirmationByEmailPage", string.Empty);
                }
                else if (uri.AbsolutePath.Contains(_pathAction.TermsAndConditions))
                {
                    OpenDeepLinkView(uri, "TermsAndConditionsPage", string.Empty);
                }
                else if (uri.AbsolutePath.Contains(_pathAction.Survey))
                {
                    OpenDeepLinkView(uri, "SurveyPage", string.Empty);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// Picks the API base URL from the link host's suffix. UAT, including the stage vendor
        /// host, is tested first, then DEV, then production. A host matching none of them leaves
        /// BASE_URL as it was.
        /// </summary>
        private void SetBaseUrl(Uri uri)
        {
            try
            {
                if (uri.Host.EndsWith(ZalteRio.Commons.Strings.UAT_ENV, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("stage.points-vendor.example", StringComparison.OrdinalIgnoreCase))
                {
                    ZalteRio.Commons.Api.BASE_URL = "https://uat.points-portal.example";
                }
                else if (uri.Host.EndsWith(ZalteRio.Commons.Strings.DEV_ENV, StringComparison.OrdinalIgnoreCase))
                {
                    ZalteRio.Commons.Api.BASE_URL = "https://dev.points-portal.example";
                }
                else if (uri.Host.EndsWith(ZalteRio.Commons.Strings.MAIN_PROD_ENV, StringComparison.OrdinalIgnoreCase))
                {
                    ZalteRio.Commons.Api.BASE_URL = "https://www.points-portal.example";
                }
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }

        }

        /// <summary>
        /// Navigation runs on the main thread, and the lambda is async void. Exceptions thrown
        /// inside it are not caught by the try block here, because
        /// BeginInvokeOnMainThread only queues the work.
        /// </summary>
        private void OpenDeepLinkView(Uri uri, string viewName, string paramName)
        {
            // The query is parsed inside the lambda. The shared param holds the "token" query
            // value under paramName, and it is used only by the activation and forgot-password
            // branches. The other branches build their own parameters or none.
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var query = HttpUtility.ParseQueryString(uri.Query);
                    NavigationParameters param = new NavigationParameters();
                    if (query["token"] != null)
                    {
                        var _token = query["token"];
                        param.Add(paramName, _token);
                    }

                    if (viewName == "EnrollmentPassword")
                    {
                        // Activation and forgot-password links both go to PasswordPage. Only the
                        // flowType value tells the two flows apart.
                        param.Add("flowType", FlowType.ActivationLink);
                        await ((App)Application.Current).NavigationService.NavigateAsync("PasswordPage", param);
                    }
                    else if (viewName == "RegisterStep1")
                    {
                        // The code is everything after the parameter name plus one character. For
                        // ".../body?refCode=AB12", IndexOf finds "refCode" and the offset of 8
                        // skips "refCode=", leaving "AB12".
                        var refCode = uri.AbsoluteUri.Substring(uri.AbsoluteUri.IndexOf(paramName) + 8);
                        NavigationParameters registerParameters = new NavigationParameters();
                        registerParameters.Add(paramName, refCode);
                        await ((App)Application.Current).NavigationService.NavigateAsync("RegisterStep1", registerParameters);
                    }
                    else if (viewName == "ForgotPassword")
                    {
                        param.Add("flowType", FlowType.ForgotPassword);
                        await ((App)Application.Current).NavigationService.NavigateAsync("PasswordPage", param);
                    }
                    else if (viewName == "ConfirmationByEmailPage")
                    {
                        var navigationParam = new NavigationParameters();
                        // The token, tvid and requestFrom query values must all be present. If
                        // one is missing, the link is ignored.
                        if (query["token"] == null || query["tvid"] == null || query["requestFrom"] == null)
                            return;
                        navigationParam.Add("token", query["token"].ToString());
                        navigationParam.Add("tvid", query["tvid"].ToString());
                        navigationParam.Add("requestFrom", query["requestFrom"].ToString());
                        // Email confirmation opens Login, not a confirmation page, with the three
                        // query values as parameters.
                        await ((App)Application.Current).NavigationService.NavigateAsync("Login", navigationParam);
                    }
                    else if (viewName == "TermsAndConditionsPage")
                    {
                        await ((App)Application.Current).NavigationService.NavigateAsync("TermsAndConditionsPage");
                    }
                    else if (viewName == "SurveyPage")
                    {
                        var navigationParam = new NavigationParameters();
                        // Both groupName and surveyName must be present, or the link is ignored.
                        // The survey values are passed to Login, not straight to the survey page.
                        if (query["groupName"] == null || query["surveyName"] == null)
                            return;
                        navigationParam.Add("groupName", query["groupName"].ToString());
                        navigationParam.Add("surveyName", query["surveyName"].ToString());
                        await ((App)Application.Current).NavigationService.NavigateAsync("Login", navigationParam);
                    }
                    else
                    {
                        if (viewName == "Offers")
                        {
                            // The promo id is taken from the third path segment. For
                            // "/offer/$123/" the segments are "/", "offer/", "$123/", and trimming
                            // '$' and '/' leaves "123". A path with fewer than three segments
                            // is ignored.
                            if (uri.Segments.Length < 3)
                                return;
                            var id = uri.Segments[2];
                            id = id.Trim('$', '/');
                            // Saved before the redirection key, so the promo id is already stored
                            // when Login is opened.
                            await TalroNorSQLite.Insert.SaveKey("promoId", id);
                        }

                        // For these views the destination is not passed as a navigation parameter.
                        // It is stored under the "redirection" key, and Login is opened with no
                        // parameters.
                        await TalroNorSQLite.Insert.SaveKey("redirection", viewName);
                        // On iOS the absolute "/Login" replaces the whole stack. On other
                        // platforms the relative "Login" is pushed on top of the current pages.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            await ((App)Application.Current).NavigationService.NavigateAsync("/Login");

                        }
                        else
                        {
                            await ((App)Application.Current).NavigationService.NavigateAsync("Login");
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// Sends one GET to the given URI. It returns the request URI recorded on the response only
        /// for status 200, and an empty string for any other status or any exception, which the
        /// caller reads as "keep the original link".
        /// </summary>
        private async Task<string> MakeGetRequest(Uri _uri)
        {
            try
            {
                // Disposing the client and the request after the call means every link resolution
                // builds and releases its own HttpClient.
                using (HttpClient _client = new HttpClient { BaseAddress = _uri })
                {
                    using (var request = new HttpRequestMessage { RequestUri = _client.BaseAddress, Method = HttpMethod.Get })
                    {
                        HttpResponseMessage response = await _client.SendAsync(request);

                        if (response.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            var result = await response.Content.ReadAsStringAsync();
                            // The address comes from the response's request message, not from
                            // _uri. When a redirect was followed, it is the final address.
                            return response.RequestMessage.RequestUri.OriginalString;
                        }
                        else
                        {
                            var error = response.StatusCode;
                            return string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex )
            {
                // Network or parse failures are reported to analytics and turned into an empty
                // string, so link handling carries on with the original uri.
                AnalyticsSender.SendException(ex);
                return string.Empty;
            }
           
        }


    }
}
