/*
 * Runs the offers tab. Each time the page appears it re-subscribes to profile changes and clears
 * the image cache. It then reloads the profile picture and practice name, fetches the first page
 * of active offers, and refreshes the inbox badge count. Selecting an offer fetches its detail
 * tabs, and only when at least one is ACTIVE does it log an analytics event and open the detail
 * page modally with the offer's id, name and date range. Becoming the active tab publishes a
 * selected-tab event and refreshes the favorite practice label from local storage.
 */
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Offers;
using TalroNor.CORE.Models.EarnPoints;
using TalroNor.CORE.Services;
using TalroNor.Events;
using TalroNor.Helpers;
using TalroNor.Resources;
using TalroNor.ViewModels.Interfaces;
using Prism;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System;
using TalroNor.SQLite.Tables;
using TalroNorSQLite;
using TalroNor.Common.Services.Utils;
using TalroNor.Common.Enums;
using Acr.UserDialogs;
using TalroNor.Interfaces;
using System.ComponentModel;
using Xamarin.Forms;

namespace TalroNor.ViewModels
{
    public class OffersViewModel : ViewModelBase, IActiveAware, IHeadeablePageViewModel, IPageLifecycleAware
    {
        readonly IMyProfileService _myProfileService;
        readonly IAppLoggerService _appLoggerService;
        readonly IOffersService _offersService;

        readonly IImageService _imageService;
        readonly IAppNavigationService _appNavigationService;
        public ZalteRio.Interfaces.IEarnPoints EarnPoints { get; private set; }
        public IPushwooshService _pushwooshService { get; private set; }
        /// <summary>
        /// The getter returns the fixed text "OFFERS" whatever is assigned, so values passed to the
        /// setter reach the base class but are not read back here.
        /// </summary>
        public override string Title
        {
            get { return "OFFERS"; }
            set { base.Title = value; }
        }

        public override Thickness ContentPadding => new Thickness(0);

        public override bool ShowProfile => true;

        public override bool ShowHCP => true;

        private ObservableCollection<OffersList> _currentOffers;

        /// <summary>
        /// GetOffers replaces this collection as a whole rather than adding items, so SetProperty
        /// raises one change notification for the new list.
        /// </summary>
        public ObservableCollection<OffersList> CurrentOffers
        {
            get { return _currentOffers; }
            set
            {
                SetProperty(ref _currentOffers, value);
            }
        }

        private string _myHCPPracticeName;

        public string MyHCPPracticeName
        {
            get { return _myHCPPracticeName; }
            set
            {
                SetProperty(ref _myHCPPracticeName, value);
            }
        }

        private bool _busy;

        public bool Busy
        {
            get { return _busy; }
            set
            {
                SetProperty(ref _busy, value);
            }
        }

        private string _hcpPracticeName;

        /// <summary>
        /// Recomputed from the stored favorite on every read, falling back to the PracticeLocation
        /// resource text when none is stored, so the setter's value matters only for raising change
        /// notification.
        /// </summary>
        public string HCPPracticeName
        {
            get
            {
                FavoriteHCP fhcp = SelectFrom.GetFavoriteHCP();
                _hcpPracticeName = SelectFrom.GetFavoriteHCP() == null ? TextResources.PracticeLocation : fhcp?.PracticeName;
                return _hcpPracticeName;
            }
            set { SetProperty(ref _hcpPracticeName, value); }
        }

        /// <summary>
        /// Starts at 1 in the constructor and is later set to the number of offers returned by the
        /// service.
        /// </summary>
        private int _numberOfItems;

        public int NumberOfItems
        {
            get { return _numberOfItems; }
            set { SetProperty(ref _numberOfItems, value); }
        }

        private int _promoTileHeight;

        /// <summary>
        /// Stays at the default 175 when the service returns no offers; otherwise OffersHelper
        /// supplies the height.
        /// </summary>
        public int PromoTileHeight
        {
            get { return _promoTileHeight; }
            set { SetProperty(ref _promoTileHeight, value); }
        }

        private bool _isActive;
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// SetProperty calls RaiseIsActiveChanged only when the value actually changes, while the
        /// label refresh below runs on every set to true. A change from false to true therefore
        /// refreshes the label twice.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                SetProperty(ref _isActive, value, RaiseIsActiveChanged);

                if (value)
                {
                    UpdateFavoriteSpecialistLabel();
                }
            }
        }

        private void UpdateFavoriteSpecialistLabel()
        {
            FavoriteHCP fhcp = SelectFrom.GetFavoriteHCP();
            HCPPracticeName = SelectFrom.GetFavoriteHCP() == null ? TextResources.PracticeLocation : fhcp?.PracticeName;
        }

        /// <summary>
        /// Listeners of IsActiveChanged are told first; on activation the tab name "Offers" is then
        /// published through the event aggregator.
        /// </summary>
        private void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (IsActive)
            {
                EventAggregator.GetEvent<SelectedTabEvent>().Publish("Offers");
                UpdateFavoriteSpecialistLabel();
            }
        }

        public DelegateCommand<OffersList> OfferSelectCommand { get; set; }

        public OffersViewModel(IMyProfileService myProfileService,
                                 INavigationService navigationService,
                                 IPageDialogService pageDialogService,
                                 IEventAggregator eventAggregator,
                                 ZalteRio.Interfaces.IEarnPoints earnPoints,
                                 IPushwooshService pushwooshService,
                                 IImageService imageService,
                                 IAppNavigationService appNavigationService,
                                 IAppLoggerService appLoggerService,
                                 IOffersService offersService) : base(navigationService, pageDialogService, eventAggregator)
        {
            EarnPoints = earnPoints;
            CurrentOffers = new ObservableCollection<OffersList>();
            // Each tap is wrapped in RunSafe, and the command can execute only while
            // ViewModelBaseAllowTap is true; ObservesCanExecute re-evaluates it whenever that
            // property changes.
            OfferSelectCommand = new DelegateCommand<OffersList>(async (obj) => await RunSafe(OfferSelected(obj))).ObservesCanExecute(() => ViewModelBaseAllowTap);

            _myProfileService = myProfileService;
            _pushwooshService = pushwooshService;
            _appLoggerService = appLoggerService;
            _imageService = imageService;
            NumberOfItems = 1;
            _appNavigationService = appNavigationService;
            _offersService = offersService;
            PromoTileHeight = 175;
        }

        private async Task DelProfilePic()
        {
            await _imageService.ClearCache();
        }

        private async Task InboxBadge()
        {
            await LoadInboxBadge();
        }

        /// <summary>
        /// Reads the last inbox message key from local storage and hands it to the push service
        /// together with the app code and hardware id. It then fetches the inbox before reading the
        /// badge count, so the count reflects that fetch.
        /// </summary>
        private async Task LoadInboxBadge()
        {
            string lastInboxMessage = await SelectFrom.GetKey("LastInboxMessage");
            _pushwooshService.GetPushwooshParameters(global::Pushwoosh.PushManager.Instance.AppCode, global::Pushwoosh.PushManager.Instance.HardwareId, lastInboxMessage: lastInboxMessage);
            await _pushwooshService.GetInbox();
            InboxBadgeNumber = _pushwooshService.inboxBadgeCount();
        }

        /// <summary>
        /// Exceptions from the base load or from Init are printed and not rethrown, so a failed
        /// load leaves the page showing whatever state was already set.
        /// </summary>
        protected override async Task LoadElements()
        {
            try
            {
                await base.LoadElements();
                await Init();
            }
            catch (Exception e)
            {
                PrintExceptions(e);
            }
        }

        /// <summary>
        /// A "Pax" change reloads the picture URL without a size argument and raises Title so bound
        /// headers re-read it.
        /// </summary>
        private void MyProfileServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MyHCPPracticeName")
            {
                RaisePropertyChanged("MyHCPPracticeName");
            }
            if (e.PropertyName == "Pax")
            {
                ProfilePictureUrl = _myProfileService.GetPictureUrl();
                RaisePropertyChanged("Title");
            }
        }
        private async Task OfferSelected(OffersList obj)
        {
            await OfferSelect(obj);
        }
        /// <summary>
        /// Builds the parameters for the detail page. The date text is the short start date,
        /// followed by "- " and the short end date only when an end date is set.
        /// </summary>
        private async Task OfferSelect(OffersList obj)
        {
            try
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("promoId", obj.promoId);
                parameters.Add("promoName", obj.promoName);
                // A default DateTime (DateTime.MinValue) marks an offer with no end date, so such
                // an offer shows the start date alone.
                DateTime dtNull = new DateTime();
                string dateString = string.Format("{0}{1}", obj.startDate.ToShortDateString(),
                                                       obj.endDate == dtNull ? string.Empty : "- " + obj.endDate.ToShortDateString());
                parameters.Add("promoDate", dateString);

                var offerDetailTabs = await EarnPoints.OfferDetailTabs(obj.promoId);

                // Only tabs with status ACTIVE count. If none remain, a three-second toast is
                // shown and the method returns without logging or navigating.
                var aux = offerDetailTabs.Where(i => i.statusTypeCode == "ACTIVE").Select(x => x.pageName).ToList();

                if (aux.Count == 0)
                {
                    UserDialogs.Instance.Toast(new ToastConfig("We're sorry but the selected promotion does not have any details.") { Duration = TimeSpan.FromSeconds(3) });
                    // Writing the backing field directly raises no property-change notification,
                    // unlike assigning Busy.
                    _busy = true;
                    return;
                }
                _busy = true;
                _appLoggerService.AddEvent(CustomEvents.OfferDetail, CustomParameters.OfferName, obj.promoName);

                // The detail page opens modally; OnNavigatedTo returns early when it receives
                // modalClosing set to true.
                await NavigationService.NavigateAsync("OfferDetails", parameters, useModalNavigation: true);
            }
            catch (Exception e)
            {
                PrintExceptions(e);
            }
        }

        /// <summary>
        /// Busy is raised before loading, and the picture is requested at size 70. The practice
        /// name is copied from the profile service through SetProperty on the field, which notifies
        /// only when the value differs.
        /// </summary>
        protected override Task Init()
        {
            Busy = true;
            ProfilePictureUrl = _myProfileService.GetPictureUrl(70);
            SetProperty(ref _myHCPPracticeName, _myProfileService.MyHCPPracticeName);
            return base.Init();
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            bool modalClosing;
            // When the key is absent, TryGetValue returns false, so the early return happens only
            // for an explicit modalClosing value of true.
            bool hasSuccess = parameters.TryGetValue("modalClosing", out modalClosing);
            if (hasSuccess && modalClosing)
            {
                return;
            }

            // An alert is shown only when the key exists and its value is non-null; the value is
            // cast to string.
            if (parameters.ContainsKey("emptyMessageDetails"))
            {
                var emptyMessage = parameters["emptyMessageDetails"];
                if (emptyMessage != null)
                {
                    await PageDialogService.DisplayAlertAsync("DETAILS", (string)emptyMessage, "");
                }
            }
            // The navigation log entry is written on a thread-pool task so the UI thread is not
            // held by the logger.
            await Task.Run(() =>
            {
                _appLoggerService.AddNavigationEntry(Screens.MyOffers);
            });
        }

        private async Task GetOffers()
        {

            try
            {
                // The list is emptied before the request, so if the service call throws, the page
                // shows no offers rather than the previous ones.
                CurrentOffers.Clear();

                string statusType = "ACTIVE";
                int page = 1;
                int rows = 10;
                // Requests page 1 with 10 rows of ACTIVE offers, sorted by the "startDate,desc"
                // pair, so newest offers come first.
                string sort = string.Join(",", new[] { "startDate", "desc" });


                var offers = await _offersService.OffersList(statusType, page, rows, sort);
                NumberOfItems = offers.Count;
                if (offers.Count <= 0)
                {
                    PromoTileHeight = 175;
                }
                else
                {
                    PromoTileHeight = OffersHelper.CalculatePromoTileHeight();
                }
                CurrentOffers = new ObservableCollection<OffersList>(offers);
            }
            catch (Exception e)
            {
                PrintExceptions(e);
            }
        }
        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription across repeated
        /// appearances. The cache is cleared before Init reloads the picture URL, offers are
        /// fetched inside RunSafe, and the badge is refreshed last.
        /// </summary>
        public async void OnAppearing()
        {
            _myProfileService.PropertyChanged -= MyProfileServicePropertyChanged;
            _myProfileService.PropertyChanged += MyProfileServicePropertyChanged;
            await DelProfilePic();
            await Init();
            await RunSafe(GetOffers());
            await InboxBadge();
        }

        public void OnDisappearing()
        {
        }
    }
}
