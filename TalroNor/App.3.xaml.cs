/*
 * Sets up a Prism application for Xamarin.Forms on the Unity container, registers page and view
 * model pairs for navigation and dialogs, and chooses the first screen at launch. Prism calls
 * RegisterTypes to fill the container, then OnInitialized, which only loads the App XAML and does
 * not navigate. OnStart then picks HomePage or LoginPage from two static values: a Facebook login
 * flag on HomePageViewModel and the stored device token in SettingsService. The start page is
 * built with new and assigned to MainPage, so it does not pass through the Prism navigation
 * service or get a view model from these registrations.
 */
using System;
using TalroNor.CORE.Models.Offers;
using TalroNor.CORE.Models.Payments;
using TalroNor.Messages.MessageModels;
using DomainModels;
using Messages;
using Prism;
using Prism.Ioc;
using Prism.Plugin.Popups;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalroNor.View;

namespace TalroNor
{
    public partial class App : Prism.Unity.PrismApplication
    {
        /// <summary>
        /// Passing null gives Prism no platform initializer, so only the types registered in
        /// RegisterTypes below are added to the container.
        /// </summary>
        public App() : base(null) { }

        protected override void OnInitialized()
        {
            // Loads the App XAML resources only; the first page is set later in OnStart.
            InitializeComponent();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Comes from Prism.Plugin.Popups and replaces the default navigation service so popup
            // pages can be pushed and popped through navigation.
            containerRegistry.RegisterPopupNavigationService();
            // Registered without a view model so navigation paths can wrap other pages in a
            // NavigationPage.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            // Each page in this list is keyed by its class name, so navigating to that name
            // creates the page and binds the paired view model as its BindingContext.
            containerRegistry.RegisterForNavigation<MainMenuDetails, MainMenuDetailsViewModel>();
            containerRegistry.RegisterForNavigation<IntroScreen, IntroScreenViewModel>();
            containerRegistry.RegisterForNavigation<OffersPage, OffersPageViewModel>();
            containerRegistry.RegisterForNavigation<OfferDetailsPage, OfferDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<OfferUsageDetailsPage, OfferUsagesDetailsViewModel>();
            containerRegistry.RegisterForNavigation<RegistrationPage, RegistrationPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<RecoverAccountPage, RecoverAccountPageViewModel>();
            containerRegistry.RegisterForNavigation<MyAccountPage, MyAccountPageViewModel>();
            containerRegistry.RegisterForNavigation<MyAccountDetailPage, MyAccountDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<SearchPage, SearchPageViewModel>();
            containerRegistry.RegisterForNavigation<OfferFilter, OfferFilterViewModel>();
            containerRegistry.RegisterForNavigation<HomePage, HomePageViewModel>();
            containerRegistry.RegisterForNavigation<NotificationsPage, NotificationsPageViewModel>();
            containerRegistry.RegisterForNavigation<ChangePasswordPage, ChangePasswordViewModel>();

            containerRegistry.RegisterForNavigation<AddCreditCardPage, AddCreditCardPageViewModel>();
            containerRegistry.RegisterForNavigation<EditCreditCardPage, EditCreditCardPageViewModel>();
            containerRegistry.RegisterForNavigation<AboutPage, AboutPageViewModel>();
            containerRegistry.RegisterForNavigation<APartnersPage, APartnersPageViewModel>();
            containerRegistry.RegisterForNavigation<APartnersDetailPage, APartnersDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<BlogPage, BlogPageViewModel>();
            containerRegistry.RegisterForNavigation<BlogPostPage, BlogPostPageViewModel>();
            containerRegistry.RegisterForNavigation<LikedOffersPage, LikedOffersPageViewModel>();
            containerRegistry.RegisterForNavigation<UsedOffersPage, UsedOffersPageViewModel>();
            containerRegistry.RegisterForNavigation<FAQPage, FAQPageViewModel>();
            containerRegistry.RegisterForNavigation<AddDebitCardPage, AddDebitCardPageViewModel>();
            containerRegistry.RegisterForNavigation<VoucherPage, VoucherPageViewModel>();
            containerRegistry.RegisterForNavigation<MemberCardPage, MemberCardPageViewModel>();
            containerRegistry.RegisterForNavigation<OfferMapPage, OfferMapPageViewModel>();
            containerRegistry.RegisterForNavigation<CategoryOffersPage, CategoryOffersPageViewModel>();
            containerRegistry.RegisterForNavigation<ContactPage, ContactPageViewModel>();
            containerRegistry.RegisterForNavigation<RedoemOfferPage, RedoemOfferPageViewModel>();
            containerRegistry.RegisterForNavigation<OrderDetailsPage, OrderDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<OffersMorePage, OffersMorePageViewModel>();
            containerRegistry.RegisterForNavigation<ChooseCountryPage, ChooseCountryViewModel>();
            containerRegistry.RegisterForNavigation<TermsAndConditionsPage, TermsAndConditionsPageViewModel>();
            containerRegistry.RegisterForNavigation<MinimalSplash, MinimalSplashViewModel>();
            containerRegistry.RegisterForNavigation<PaymentMethodsPage, PaymentMethodsPageViewModel>();
            containerRegistry.RegisterForNavigation<MyCardsPage, MyCardsViewModel>();
            containerRegistry.RegisterForNavigation<OffersInNeighborsPage, OffersInNeighborsPageViewModel>();
            containerRegistry.RegisterForNavigation<RateUsPage, RateUsPageViewModel>();
            containerRegistry.RegisterForNavigation<FACodePage, FACodePageViewModel>();
            containerRegistry.RegisterForNavigation<WalkthroughPage, WalkthroughPageViewModel>();
            containerRegistry.RegisterForNavigation<ExpireDatePage, ExpireDatePageViewModel>();
            containerRegistry.RegisterForNavigation<UpdateCreditCardPage, UpdateCreditCardPageViewModel>();
            containerRegistry.RegisterForNavigation<OfferMapPage, OfferMapPageViewModel>();
            containerRegistry.RegisterForNavigation<VisitPage, VisitPageViewModel>();
            containerRegistry.RegisterForNavigation<PayPage, PayPageViewModel>();
            containerRegistry.RegisterForNavigation<VoucherEmailPage, VoucherEmailPageViewModel>();
            containerRegistry.RegisterForNavigation<BarcodePage, BarcodePageViewModel>();
            containerRegistry.RegisterForNavigation<AspireOfferPage, AspireOfferPageViewModel>();

            // Dialogs go into a registry separate from navigation and are opened through
            // IDialogService by key. The key is the class name unless a string is passed, as for
            // the two intermittent alert dialogs.
            containerRegistry.RegisterDialog<ErrorDialog, ErrorPageViewModel>();
            containerRegistry.RegisterDialog<InteritentAlertPage, InteritentAlertPageViewModel>("InteritentAlertPage");
            containerRegistry.RegisterDialog<AlertPage, AlertPageViewModel>();
            containerRegistry.RegisterDialog<AlertWithTwoModeBtnPage, AlertWithTwoModeBtnPageViewModel>();
            containerRegistry.RegisterDialog<CenterIntermittentAlertPage, CenterIntermittentAlertPageViewModel>("CenterIntermittentAlertPage");
            containerRegistry.RegisterDialog<ReportOfferPage, ReportOfferPageViewModel>();
            containerRegistry.RegisterDialog<PreloaderPage, PreloaderPageViewModel>();
            // VisitPage is also registered for navigation above, so it can be opened either as a
            // page or as a dialog.
            containerRegistry.RegisterDialog<VisitPage, VisitPageViewModel>();
        }

        /// <summary>
        /// The Facebook flag is checked first, so a Facebook session takes precedence over a stored
        /// device token. MainPage is only assigned after the awaited request in that branch
        /// finishes.
        /// </summary>
        protected override async void OnStart()
        {
            if (HomePageViewModel._faceBookIsLogin)
            {
                // A true result means the Facebook session still holds, and the user goes to
                // HomePage. A false result falls back to the login screen rather than trying the
                // device token.
                bool isLogin = await HomePageViewModel.facebookMeRequest();
                if (isLogin)
                {
                    // Wrapping in NavigationPage gives the start page a navigation stack, so later
                    // pages can be pushed on top of it.
                    this.MainPage = new NavigationPage(new HomePage());
                }
                else
                {
                    // The empty Title leaves no text in the navigation bar on the login screen.
                    this.MainPage = new NavigationPage(new LoginPage() { Title = "" });
                }
            }
            else if (SettingsService.DeviceToken != null)
            {
                // Any non-null device token counts as signed in here, with no request to check it
                // first.
                this.MainPage = new NavigationPage(new HomePage());
            }
            else
            {
                // Reached when there is no Facebook session and no stored token.
                this.MainPage = new NavigationPage(new LoginPage() { Title = "" });
            }
        }

        /// <summary>
        /// Called by Xamarin.Forms when the app goes to the background; it does nothing here.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        /// <summary>
        /// Called when the app returns to the foreground; it does nothing here, so the start page
        /// is not chosen again.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
