using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.CORE.Interfaces.Offers;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// An offer's details, opened modally from the Offers tab (or a deep link) with promoId,
    /// promoName and promoDate: the offer's ACTIVE website tabs (OVERVIEW, RULES, FAQ) and the HTML
    /// content of the tab selected.
    /// </summary>
    public class OfferDetailsViewModel : ViewModelBase
    {
        readonly IOffersService _offersService;
        int _promoId;
        string _promoName;
        string _promoDate;
        IList<string> _tabs;
        int _selectedTabIndex;
        string _tabContent;

        public string PromoName
        {
            get => _promoName;
            set => SetProperty(ref _promoName, value);
        }

        public string PromoDate
        {
            get => _promoDate;
            set => SetProperty(ref _promoDate, value);
        }

        public IList<string> Tabs
        {
            get => _tabs;
            set => SetProperty(ref _tabs, value);
        }

        /// <summary>The tab bar sets it when a tab is tapped; the tab's content is loaded then.</summary>
        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                if (SetProperty(ref _selectedTabIndex, value))
                    _ = RunSafe(LoadTabContent());
            }
        }

        public string TabContent
        {
            get => _tabContent;
            set => SetProperty(ref _tabContent, value);
        }

        public DelegateCommand CloseViewCommand { get; }

        public OfferDetailsViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IOffersService offersService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _offersService = offersService;
            // modalClosing tells the Offers tab not to load again when the details close.
            CloseViewCommand = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync(new NavigationParameters { { "modalClosing", true } })));
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!parameters.TryGetValue("promoId", out int promoId))
                return;
            _promoId = promoId;
            PromoName = parameters.GetValue<string>("promoName");
            PromoDate = parameters.GetValue<string>("promoDate");
            base.OnNavigatedTo(parameters);
        }

        protected override async Task LoadElements()
        {
            Tabs = await _offersService.OfferSelectedTabs(_promoId);
            _selectedTabIndex = 0;
            RaisePropertyChanged(nameof(SelectedTabIndex));
            await LoadTabContent();
        }

        async Task LoadTabContent()
        {
            TabContent = Tabs?.Count > SelectedTabIndex
                ? await _offersService.OfferSelectedTabContentFor(_promoId, Tabs[SelectedTabIndex])
                : string.Empty;
        }
    }
}
