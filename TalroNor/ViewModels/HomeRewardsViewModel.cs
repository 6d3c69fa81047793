/*
 * Backs both the Home and the Rewards tab, chosen by WhichView, which also drives the title, the
 * selected tab and which parts load. LoadElements makes sure the profile is loaded and fills the
 * header. It then loads points, certificates and, on Home only, up to three active offers at the
 * same time. The points picker lists the certificates RedeemAmounts can buy, followed by the
 * balance. Picking one asks to redeem: a yes redeems and reloads the whole page, while a no or a
 * failure reloads only the points. Becoming the active tab publishes WhichView.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Notifications;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Offers;
using TalroNor.CORE.Interfaces.Rewards;
using TalroNor.CORE.Models.EarnPoints;
using TalroNor.CORE.Models.RedeemPoints;
using TalroNor.Events;
using TalroNor.ViewModels.Interfaces;
using TalroNor.Resources;
using TalroNor.Interfaces;
using TalroNorSQLite;
using ZalteRio.Exceptions;
using ZalteRio.Interfaces;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// The Home and Rewards tabs (WhichView "Home" or "Rewards"): the points balance, the
    /// certificate counters and amounts, Home's active offer tiles, and redeeming points for a
    /// reward certificate picked in the points picker. A "deeplink" parameter forwards to
    /// ActivitySummary or PurchaseCertsPage.
    /// </summary>
    public class HomeRewardsViewModel : ViewModelBase, IActiveAware, IHeadeablePageViewModel
    {
        // The reward certificates points buy: their type, dollar amounts and price in points.
        private const string RedeemType = "REWARD";
        /// <summary>
        /// Points per reward dollar: a $100 reward costs 1,000 points.
        /// </summary>
        private const int PointsPerDollar = 10;
        /// <summary>
        /// Order matters: the picker's first four options are built from this array in this order,
        /// and AskRedeem maps a picked option's index back into it.
        /// </summary>
        private static readonly int[] RedeemAmounts = { 100, 50, 25, 10 };

        private readonly IMyProfileService _myProfileService;
        private readonly IRewardsPointsService _pointsService;
        private readonly IRewardsCertificatesService _certificatesService;
        private readonly IOffersService _offersService;
        private readonly IRedeemPoints _redeemPoints;
        private readonly IPopupMessageService _popupMessageService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly IAppNotificationsService _appNotificationsService;

        private string _whichView;
        private string _totalPoints;
        private string _pointsToExpire;
        private string _certificatesCount;
        private string _certificatesToExpireCount;
        private string _certificatesAmount;
        private string _certificatesToExpireAmount;
        private string _myHCPPracticeName;
        private List<string> _pointsOptions;
        private string _selectedPointsOption;
        /// <summary>
        /// Starts empty, not null, so the offer tiles bind to an empty list until LoadOffers
        /// replaces it.
        /// </summary>
        private ObservableCollection<OffersList> _activeOffers = new ObservableCollection<OffersList>();
        private bool _isActive;

        /// <summary>Raised once the points picker's options are filled; the last option is the balance.</summary>
        public event EventHandler OnPointsLoaded;
        public event EventHandler IsActiveChanged;

        public string WhichView
        {
            get => _whichView;
            set
            {
                // Title and CurrentSelectedTab are derived from WhichView, so both are raised
                // whenever it is set.
                SetProperty(ref _whichView, value);
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(CurrentSelectedTab));
            }
        }

        /// <summary>
        /// A null WhichView gives a null Title.
        /// </summary>
        public override string Title => WhichView?.ToUpper();
        public override string CurrentSelectedTab => WhichView;
        public override bool ShowProfile => true;
        public override bool ShowHCP => true;

        public string TotalPoints { get => _totalPoints; set => SetProperty(ref _totalPoints, value); }
        public string PointsToExpire { get => _pointsToExpire; set => SetProperty(ref _pointsToExpire, value); }
        public string CertificatesCount { get => _certificatesCount; set => SetProperty(ref _certificatesCount, value); }
        public string CertificatesToExpireCount { get => _certificatesToExpireCount; set => SetProperty(ref _certificatesToExpireCount, value); }
        public string CertificatesAmount { get => _certificatesAmount; set => SetProperty(ref _certificatesAmount, value); }
        public string CertificatesToExpireAmount { get => _certificatesToExpireAmount; set => SetProperty(ref _certificatesToExpireAmount, value); }
        public string MyHCPPracticeName { get => _myHCPPracticeName; set => SetProperty(ref _myHCPPracticeName, value); }
        public List<string> PointsOptions { get => _pointsOptions; set => SetProperty(ref _pointsOptions, value); }
        public string SelectedPointsOption { get => _selectedPointsOption; set => SetProperty(ref _selectedPointsOption, value); }
        public ObservableCollection<OffersList> ActiveOffers { get => _activeOffers; set => SetProperty(ref _activeOffers, value); }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                SetProperty(ref _isActive, value);
                // Raised on every set, even when the value didn't change.
                IsActiveChanged?.Invoke(this, EventArgs.Empty);
                // The menu highlights the tab on screen.
                if (value && WhichView != null)
                    EventAggregator.GetEvent<SelectedTabEvent>().Publish(WhichView);
            }
        }

        public DelegateCommand PickerPropertyChangedCommand { get; }
        public DelegateCommand<OffersList> OfferSelectCommand { get; }
        public DelegateCommand ViewRewardsCommand { get; }
        public DelegateCommand ActivitySummaryCommand { get; }
        public DelegateCommand BuyCertificatesCommand { get; }

        public HomeRewardsViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IEventAggregator eventAggregator, IMyProfileService myProfileService, IRewardsPointsService pointsService,
            IRewardsCertificatesService certificatesService, IOffersService offersService, IRedeemPoints redeemPoints,
            IPopupMessageService popupMessageService, IAppLoggerService appLoggerService,
            IAppNotificationsService appNotificationsService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _myProfileService = myProfileService;
            _pointsService = pointsService;
            _certificatesService = certificatesService;
            _offersService = offersService;
            _redeemPoints = redeemPoints;
            _popupMessageService = popupMessageService;
            _appLoggerService = appLoggerService;
            _appNotificationsService = appNotificationsService;
            // The header's inbox badge follows the inbox as the menu loads it.
            _appNotificationsService.PropertyChanged += (s, e) => InboxBadgeNumber = _appNotificationsService.MessagesCount;

            // Disabled while a load runs, so the picker's own reset to the balance asks nothing.
            PickerPropertyChangedCommand = new DelegateCommand(async () => await RunSafe(AskRedeem())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // The tapped tile's OffersList comes in as the command parameter.
            OfferSelectCommand = new DelegateCommand<OffersList>(async offer => await RunSafe(OfferSelect(offer))).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // Home hands over to the Rewards tab, and the Rewards tab opens the certificates list
            // itself.
            ViewRewardsCommand = new DelegateCommand(async () => await RunSafe(WhichView == "Home"
                ? NavToTab("Rewards")
                : NavToPath("AvailableCetificates", null, true))).ObservesCanExecute(() => ViewModelBaseAllowTap);
            ActivitySummaryCommand = new DelegateCommand(async () => await RunSafe(NavToPath("ActivitySummary"))).ObservesCanExecute(() => ViewModelBaseAllowTap);
            BuyCertificatesCommand = new DelegateCommand(async () => await RunSafe(NavToPath("/HamburguerMenu/CustomNavigationPage/PurchaseCertsPage"))).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Base handling runs first, and the deeplink forward follows it.
            base.OnNavigatedTo(parameters);
            // AppNavigationService opens Home over Login with the page a link names; the menu and
            // tabs are built under it, so closing that page lands on the Home tab.
            if (parameters.TryGetValue("deeplink", out string deeplink))
            {
                // Any other deeplink value is ignored and the tab stays on screen.
                if (deeplink == "ActivitySummary")
                    await RunSafe(NavToPath("/HamburguerMenu/TabNavigator/ActivitySummary"));
                else if (deeplink == "PurchaseCertsPage")
                    await RunSafe(NavToPath("/HamburguerMenu/CustomNavigationPage/PurchaseCertsPage"));
            }
        }

        protected override async Task LoadElements()
        {
            // The profile is loaded only when PaxId is missing; Redeem later reads PaxId from the
            // same service.
            if (string.IsNullOrEmpty(_myProfileService.PaxId))
                await _myProfileService.LoadData();
            ProfilePictureUrl = _myProfileService.GetPictureUrl(70);
            // Without a favourite practice, the header shows the generic location text.
            MyHCPPracticeName = SelectFrom.GetFavoriteHCP()?.PracticeName ?? TextResources.PracticeLocation;
            InboxBadgeNumber = _appNotificationsService.MessagesCount;
            _appLoggerService.AddNavigationEntry(WhichView == "Rewards" ? Screens.Rewards : Screens.Home);
            // The loads run at once, and Task.WhenAll completes only after all of them finish,
            // rethrowing a failure if any fails. Rewards gets a completed task in place of the
            // offers.
            await Task.WhenAll(LoadPoints(), LoadCertificates(), WhichView == "Home" ? LoadOffers() : Task.CompletedTask);
        }

        private async Task LoadPoints()
        {
            await _pointsService.LoadData();
            // A null total shows "--". N0 adds group separators without decimals, so 12345 shows
            // as "12,345" in an English culture.
            TotalPoints = _pointsService.Total?.ToString("N0") ?? "--";
            PointsToExpire = _pointsService.ToExpire?.ToString("N0") ?? "--";
            // RedeemAmounts gives "1,000 points = $100 reward", "500 points = $50 reward", "250
            // points = $25 reward" and "100 points = $10 reward". The balance, such as "12,345
            // points", follows as the fifth option. The list is replaced, not edited, so the
            // picker's binding sees a new list.
            PointsOptions = RedeemAmounts.Select(amount => $"{amount * PointsPerDollar:N0} points = ${amount} reward")
                .Concat(new[] { $"{TotalPoints} points" }).ToList();
            // Raised only after PointsOptions is replaced, so a listener sees the full new list.
            OnPointsLoaded?.Invoke(this, EventArgs.Empty);
        }

        private async Task LoadCertificates()
        {
            await _certificatesService.LoadCounters();
            CertificatesCount = _certificatesService.TotalCount?.ToString() ?? "--";
            CertificatesToExpireCount = _certificatesService.ExpiringCount?.ToString() ?? "--";
            // The 0.## format drops zero decimals: 25 shows as "$25" and 25.5 as "$25.5".
            CertificatesAmount = $"${_certificatesService.TotalAmount:0.##}";
            CertificatesToExpireAmount = $"${_certificatesService.ExpiringAmount:0.##}";
        }

        private async Task LoadOffers()
        {
            await _offersService.LoadActiveTopItems();
            // At most three tiles, and a null list from the service gives none.
            ActiveOffers = new ObservableCollection<OffersList>(_offersService.ActiveTopItems?.Take(3) ?? Enumerable.Empty<OffersList>());
        }

        /// <summary>A reward picked in the points picker: asks to redeem it; a no puts the picker back on the balance.</summary>
        private async Task AskRedeem()
        {
            // The option is found by its text; a null list or an unknown text gives -1.
            var index = PointsOptions?.IndexOf(SelectedPointsOption) ?? -1;
            // Only the first four options are rewards, so picking the balance (index 4) or nothing
            // asks nothing.
            if (index < 0 || index >= RedeemAmounts.Length)
                return;
            // For index 1 the amount is 50, so the popup offers "500" points for "a $50 reward".
            var amount = RedeemAmounts[index];
            // The yes callback redeems. The no callback reloads the points, which rebuilds the
            // options so the picker can return to the balance.
            await _popupMessageService.RedeemPointsMessage((amount * PointsPerDollar).ToString("N0"), $"a ${amount} reward",
                async () => await RunSafe(Redeem(amount)), async () => await RunSafe(LoadPoints()));
        }

        private async Task Redeem(int amount)
        {
            // Logged before the request, so a failed redemption is logged as well.
            _appLoggerService.AddEvent(CustomEvents.RedeemPoints,
                new KeyValuePair<string, string>(CustomParameters.PointsFromPicker, (amount * PointsPerDollar).ToString()),
                new KeyValuePair<string, string>(CustomParameters.RewardFromPicker, amount.ToString()));
            try
            {
                // The request names the dollar amount, not the points, with the REWARD type.
                await _redeemPoints.RedeemPointsAsync(new RedeemPointsRequest { amount = amount, type = RedeemType }, _myProfileService.PaxId);
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
                // A server error that carries a user message shows that message; any other failure
                // shows the generic try-again text.
                await _popupMessageService.RedeemResult(false, null, (ex as HttpServerException)?.UserMessage ?? TextResources.ErrorOcurredTryAgain);
                // Reloading the points puts the picker back on the balance.
                await LoadPoints();
                return;
            }
            // After a success the whole page reloads, so the balance and certificate counters show
            // the redemption before the result popup appears.
            await LoadElements();
            // "View rewards" opens the certificates, where a redemption asks to rate the app.
            await _popupMessageService.RedeemResult(true, async () => await RunSafe(NavToPath("AvailableCetificates",
                new NavigationParameters { { PageNavigationKeys.CERTIFICATE_REDEEMED_SUCCESSFULLY, true } }, true)));
        }

        private async Task OfferSelect(OffersList offer)
        {
            var parameters = new NavigationParameters
            {
                { "promoId", offer.promoId },
                { "promoName", offer.promoName },
                { "promoDate", offer.promoDate }
            };
            _appLoggerService.AddEvent(CustomEvents.OfferDetail, CustomParameters.OfferName, offer.promoName);
            // Opened modally over the tabs.
            await NavigationService.NavigateAsync("OfferDetails", parameters, useModalNavigation: true);
        }
    }
}
