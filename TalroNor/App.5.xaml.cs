/*
 * Sets up the Prism Xamarin.Forms application: RegisterTypes fills the container with services,
 * Refit API clients, pages and popups, and OnInitialized then runs startup work that resolves from
 * that container. Prism calls RegisterTypes before OnInitialized, so anything resolved at startup
 * must be registered by then. The lifecycle overrides add background tracking on sleep and
 * re-check the login token on start and resume.
 */
using System.Collections.Generic;
using TalroNor.ViewModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Ioc;
using Prism.Plugin.Popups;
using Plugin.FacebookClient;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Unity;
using System;
using TalroNor.Services.Auth;
using TalroNor.Views;
using TalroNor.Services;
using TalroNor.Services.Gifts;
using TalroNor.Services.Billings;
using TalroNor.Services.User;
using TalroNor.Domain.Enums;
using Xamarin.Forms.Xaml;
using TalroNor.Infra;

namespace TalroNor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// The optional platform initializer is passed to Prism so each platform project can add
        /// its own registrations to the same container.
        /// </summary>
        public App(IPlatformInitializer initializer = null) : base(initializer) { }

        protected override void OnInitialized()
        {
            // Blocks the calling thread until InitializeAsync finishes, so the tracking and
            // Facebook setup below run only after it completes.
            AsyncHelper.RunSync(() => InitializeAsync());

            // Resolved from the container, so IDeviceInfoService must already be registered here
            // or through the platform initializer, or startup fails at this line.
            var deviceInfoService = Container.Resolve<IDeviceInfoService>();
            Analytics.TrackEvent("Device Info", new Dictionary<string, string>{
                { "Reference",  deviceInfoService.Reference },
            });

            // The Facebook client is given the application instance after the rest of startup has
            // run.
            FacebookClientManager.Initialize(this);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            #region Service Locator configs

            // Transient registrations hand out a new instance on every resolve, so these services
            // keep no state between callers through the container.
            containerRegistry.RegisterTransient<ILocalStorageService, LocalStorageService>();
            // Registered without a view model, so the page is navigated to by its type name alone.
            containerRegistry.RegisterTypeForNavigation<MasterView>();

            #endregion
            #region Refit Clients

            // The Refit API clients are registered by ApiClient's own method, before the services
            // below that are resolved alongside them.
            ApiClient.Register(containerRegistry);

            #endregion
            #region Services AH

            containerRegistry.RegisterTransient<IAuthenticationService, AuthenticationService>();
            containerRegistry.RegisterTransient<IHistoryService, HistoryService>();
            containerRegistry.RegisterTransient<ILoginService, LoginService>();
            containerRegistry.RegisterTransient<IRegisterService, RegisterService>();
            containerRegistry.RegisterTransient<ISocialService, SocialService>();
            containerRegistry.RegisterTransient<IGamificationService, GamificationService>();
            containerRegistry.RegisterTransient<IGiftService, GiftService>();
            containerRegistry.RegisterTransient<IPartnerService, PartnerService>();
            containerRegistry.RegisterTransient<IPointService, PointService>();
            containerRegistry.RegisterTransient<IUserService, UserService>();
            containerRegistry.RegisterTransient<IBillingService, BillingService>();

            #endregion
            #region Services

            // Registered through a factory delegate, which builds the service by calling its
            // parameterless constructor directly.
            containerRegistry.Register<IPlatformSpecificCultureService>(provider => new PlatformSpecificCultureService());
            containerRegistry.RegisterTransient<IConkoService, ConkoService>();
            containerRegistry.RegisterTransient<IMixpanelService, MixpanelService>();
            containerRegistry.RegisterTransient<IDialogService, DialogService>();
            containerRegistry.RegisterTransient<IFormError, FormSpinnerError>();
            containerRegistry.RegisterTransient<IMapAppLauncher, MapAppLauncher>();
            containerRegistry.RegisterTransient<IContentful, Infra.Contentful>();
            containerRegistry.RegisterTransient<ITracker, Tracker>();
            containerRegistry.RegisterTransient<IPushNotification, PushNotification>();
            containerRegistry.RegisterTransient<IPhotoPicker, PhotoPicker>();
            containerRegistry.RegisterTransient<ILoadingService, LoadingService>();
            containerRegistry.RegisterTransient<IGamificationFlowControllerService, GamificationFlowControllerService>();
            containerRegistry.RegisterTransient<IStripeService, StripeService>();
            // This is the only singleton here, so one analytics instance, created once with the
            // fixed "mobileoffers" argument, is shared by everything that resolves IEcnAnalytics.
            containerRegistry.RegisterSingleton<IEcnAnalytics>(provider => new EcnAnalytics("mobileoffers"));

            #endregion
            #region Pages

            // Each page is paired explicitly with its view model, and the page type name becomes
            // the key used in navigation paths.
            containerRegistry.RegisterTypeForNavigation<WalkThroughPage, WalkThroughViewModel>();
            containerRegistry.RegisterTypeForNavigation<WalkThroughServicePage, WalkThroughServiceViewModel>();
            containerRegistry.RegisterTypeForNavigation<WalkThroughNotificationPage, WalkThroughNotificationViewModel>();
            containerRegistry.RegisterTypeForNavigation<LoginPage, LoginViewModel>();
            containerRegistry.RegisterTypeForNavigation<RegisterPage, RegisterViewModel>();
            containerRegistry.RegisterTypeForNavigation<RegisterTermsAndConditionsPage, RegisterTermsAndConditionsViewModel>();
            containerRegistry.RegisterTypeForNavigation<ProfilePage, ProfileViewModel>();
            containerRegistry.RegisterTypeForNavigation<SettingsPage, SettingsViewModel>();
            containerRegistry.RegisterTypeForNavigation<ChangePasswordPage, ChangePasswordViewModel>();
            containerRegistry.RegisterTypeForNavigation<ContactUsPage, ContactUsViewModel>();
            containerRegistry.RegisterTypeForNavigation<PasswordRecoverPage, PasswordRecoverViewModel>();
            containerRegistry.RegisterTypeForNavigation<FAQPage, FAQViewModel>();
            containerRegistry.RegisterTypeForNavigation<FAQDetailPage, FAQDetailViewModel>();
            containerRegistry.RegisterTypeForNavigation<ClaimGiftPage, ClaimGiftViewModel>();
            // GiftsPage and GiftStorePage both use GiftStoreViewModel, so the two navigation keys
            // share one view model type, though each page gets its own instance.
            containerRegistry.RegisterTypeForNavigation<GiftsPage, GiftStoreViewModel>();
            containerRegistry.RegisterTypeForNavigation<HistoryPage, HistoryViewModel>();
            containerRegistry.RegisterTypeForNavigation<HomePage, HomeViewModel>();
            containerRegistry.RegisterTypeForNavigation<GiftStorePage, GiftStoreViewModel>();
            containerRegistry.RegisterTypeForNavigation<MapPage, MapViewModel>();
            // The framework NavigationPage is registered so navigation paths can wrap pages in a
            // navigation stack by this key.
            containerRegistry.RegisterTypeForNavigation<NavigationPage>();
            containerRegistry.RegisterTypeForNavigation<OnboardingPartnerPage, OnboardingPartnerViewModel>();
            containerRegistry.RegisterTypeForNavigation<PartnerPage, PartnerViewModel>();
            containerRegistry.RegisterTypeForNavigation<PartnerDetailPage, PartnerDetailViewModel>();
            containerRegistry.RegisterTypeForNavigation<RatingGiftPage, RatingGiftViewModel>();
            containerRegistry.RegisterTypeForNavigation<RatingPurchasePage, RatingPurchaseViewModel>();
            containerRegistry.RegisterTypeForNavigation<SendIndicationPage, SendIndicationViewModel>();
            containerRegistry.RegisterTypeForNavigation<WalkThroughGamificationPage, WalkThroughGamificationViewModel>();
            containerRegistry.RegisterTypeForNavigation<GamificationPage, GamificationViewModel>();
            containerRegistry.RegisterTypeForNavigation<WalkThroughGenericGamificationPage, WalkThroughGenericGamificationViewModel>();
            containerRegistry.RegisterTypeForNavigation<GamificationDetailPage, GamificationDetailViewModel>();
            containerRegistry.RegisterTypeForNavigation<FormPaymentTransferPage, FormPaymentTransferViewModel>();
            containerRegistry.RegisterTypeForNavigation<Zenvia2FactorPage, ZenviaViewModel>();
            containerRegistry.RegisterTypeForNavigation<ReloadCardPage, ReloadCardViewModel>();

            #endregion
            #region Popups

            // Popups are registered by type only with no view model paired, and are shown through
            // the Prism popup plugin's navigation.
            containerRegistry.RegisterTypeForNavigation<PopupSendIndication>();
            containerRegistry.RegisterTypeForNavigation<PopupTryAgainLater>();
            containerRegistry.RegisterTypeForNavigation<OnboardingFilterPopup>();
            containerRegistry.RegisterTypeForNavigation<IndicationPopupMessage>();
            containerRegistry.RegisterTypeForNavigation<SecurityInformationPopup>();
            containerRegistry.RegisterTypeForNavigation<PermissionInformationPopup>();
            containerRegistry.RegisterTypeForNavigation<QrCodePopup>();
            containerRegistry.RegisterTypeForNavigation<QrCodeWarningPopup>();
            containerRegistry.RegisterTypeForNavigation<GamificationPopup>();
            #endregion
        }

        /// <summary>
        /// Being async void, the override hands control back to the framework at the first await,
        /// so start-up goes on while the token is still being validated.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();
            // The saved authentication token is validated each time the app starts, through the
            // authentication service.
            await _authenticationService.ValidateTokenAsync();
        }
        protected override void OnSleep()
        {
            // Turns AppCenter logging up to its most detailed level when the app goes to the
            // background, and it is not turned back down on resume.
            AppCenter.LogLevel = LogLevel.Verbose;
            // The two string literals are joined into one fixed event name, so every trip to the
            // background is tracked under the same name.
            Analytics.TrackEvent("Aplicativo em segundo plano - " + "Minimizado");
            base.OnSleep();
        }
        protected override async void OnResume()
        {
            // Resume repeats the start-up token check, so a token that expired while the app was
            // in the background is caught on return.
            base.OnResume();
            await _authenticationService.ValidateTokenAsync();
        }
    }
}
