/*
 * Backs a two-tab certificates screen. Each navigation to it fetches the user's certificates
 * through the certificates service, reformats their date, code and name, and splits them into two
 * collections by category type. Navigation parameters can skip the load when a modal closes, open
 * the second tab directly, or record a successful redeem. When that redeem flag is set,
 * OnAppearing asks the rate service for a rating. Tab-bar visibility follows IndexSelected through
 * TabIndexChanged, and NumberOfItems tracks the larger collection while its setter also sets
 * ListHeight.
 */
using TalroNor.CORE.Interfaces;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.ViewModels.Base;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalroNor.ViewModels
{
    public class AvailableCertificatesViewModel : TabbedPageViewModel
    {
        /// <summary>
        /// Filled by LoadCertificates with every item whose category type is not "PURCHASABLE",
        /// including items with a null category.
        /// </summary>
        public ObservableCollection<ZalteRio.Models.MyRewards.CertificatesResponse.Item> Certificates { get; set; }
        /// <summary>
        /// Filled by LoadCertificates with the "PURCHASABLE" items, whose names get a dollar-amount
        /// prefix.
        /// </summary>
        public ObservableCollection<ZalteRio.Models.MyRewards.CertificatesResponse.Item> PurchasedCertificates { get; set; }

        /// <summary>
        /// Set from the presence of the "hiw" navigation parameter and cleared by CloseViewMethod.
        /// </summary>
        private bool navigatedFromHIW = false;
        private readonly IAppNavigationService _appNavigationService;
        public DelegateCommand CloseViewCommand { get; set; }
        public DelegateCommand TabIndexChangedCommand { get; set; } 
        public DelegateCommand NavigateToPurchaseCommand { get; set; }

        private readonly IAvailableCertificatesService _availableCertificatesService;
        private readonly IRateService _rateService;
        private readonly IMyProfileService _myProfileService;
        private bool isFromSuccessfulRedeem = false;
        

        private IList _ribbonOptions;
        
        private string _loadURI;

        private int _indexSelected;
        private bool _isActive2;
        private bool _isTabBar1Visible;
        private bool _isTabBar2Visible;
        private List<string> _tabsTitles;
        private int _numberOfItems;
        private int _listHeight;


        public string MyHCPPracticeName
        {
            get
            {
                // Always returns an empty string.
                return string.Empty;
            }
        }

        public IList RibbonOptions
        {
            get { return _ribbonOptions; }
            set { SetProperty(ref _ribbonOptions, value); }
        }
        
        public string LoadURI
        {
            get { return _loadURI; }
            set { SetProperty(ref _loadURI, value); }
        }

        public int IndexSelected
        {
            get => _indexSelected;
            set => SetProperty(ref _indexSelected, value);
        }

        public bool IsActive2
        {
            get { return _isActive2; }
            set { SetProperty(ref _isActive2, value); }
        }

        public bool IsTabBar1Visible
        {
            get => _isTabBar1Visible;
            set => SetProperty(ref _isTabBar1Visible, value);
        }

        public bool IsTabBar2Visible
        {
            get => _isTabBar2Visible;
            set => SetProperty(ref _isTabBar2Visible, value);
        }

        /// <summary>
        /// Built once on first read from the two resource titles, upper-cased, then cached in
        /// _tabsTitles.
        /// </summary>
        public List<string> TabsList => _tabsTitles ?? (_tabsTitles = new List<string>
        {
            TextResources.AvailableSavingsTab1.ToUpper(),
            TextResources.AvailableSavingsTab2.ToUpper()
        });

        public int NumberOfItems
        {
            get { return _numberOfItems; }
            set
            {
                // The setter ignores ListHeight's current value and stores the main display
                // height, which Xamarin.Essentials reports in pixels, so every assignment here
                // also raises a ListHeight change.
                var screenHeight = (int)DeviceDisplay.MainDisplayInfo.Height;
                SetProperty(ref _listHeight, screenHeight);
                SetProperty(ref _numberOfItems, value);
            }
        }
        public int ListHeight
        {
            get { return _listHeight; }
            set { SetProperty(ref _listHeight, value); }
        }

        public AvailableCertificatesViewModel(INavigationService navigationService,
                                              IPageDialogService pageDialogService,
                                              IAvailableCertificatesService availableCertificatesService,
                                              IEventAggregator eventAggregator,
                                              IAppLoggerService appLoggerService,
                                              IAppNavigationService appNavigationService,
                                              IMyProfileService myProfileService)
           : base(navigationService, appLoggerService, eventAggregator)

        {
            // Any exception during setup is logged rather than rethrown, so fields assigned after
            // the failing step stay null.
            try
            {
                _availableCertificatesService = availableCertificatesService;
                _appNavigationService = appNavigationService;
                _myProfileService = myProfileService;

                RibbonOptions = TabsList;

                CloseViewCommand = new DelegateCommand(async () => await RunSafe(CloseViewMethod()));
                NavigateToPurchaseCommand = new DelegateCommand(async () => await RunSafe(NavigateToPurchase()));
                TabIndexChangedCommand = new DelegateCommand(async () => await TabIndexChanged());

                IsTabBar1Visible = true;
                IsTabBar2Visible = false;

                Certificates = new ObservableCollection<ZalteRio.Models.MyRewards.CertificatesResponse.Item>();
                PurchasedCertificates = new ObservableCollection<ZalteRio.Models.MyRewards.CertificatesResponse.Item>();

                // Besides the initial item count, this puts the display height into ListHeight.
                NumberOfItems = 1;

                // Resolved from the Xamarin.Forms DependencyService as a global instance instead
                // of by constructor injection, and it may be null, which RateApp allows for.
                _rateService = DependencyService.Get<IRateService>(DependencyFetchTarget.GlobalInstance);
                isFromSuccessfulRedeem = false;
            }
            catch (Exception ex)
            {
                AppLoggerService.AddError(ex);
            }
        }

        private async Task NavigateToPurchase()
        {
            await NavigationService.NavigateAsync("/HamburguerMenu/CustomNavigationPage/PurchaseCertsPage");
        }

        private async Task TabIndexChanged()
        {
            // Index 0 shows the first tab bar and any other index shows the second, so exactly one
            // of the two is visible.
            IsTabBar1Visible = IndexSelected == 0 ;
            IsTabBar2Visible = !IsTabBar1Visible;
        } 

        private async Task LoadCertificates()
        {
            // The service is queried with the id returned by GetPaxId.
            var result = await _availableCertificatesService.GetCertificates(await GetPaxId());

            // Items are ordered by status before the split, so each collection keeps that
            // ordering, and nothing is cleared first, so each load appends to what is already
            // there.
            foreach (var item in result.items.OrderBy(i=>i.status))
            {
                // Convert.ToDateTime parses with the current culture and throws on text it cannot
                // read, and the result is rewritten as two-digit month, day and year.
                var convertedDate = Convert.ToDateTime(item.expirationDate);
                item.expirationDate = convertedDate.ToString("MM/dd/yy");
                item.code = item.code.ToUpper();
                item.uniqueVariantsExist =  !item.multipleVariantsExist;
                if (item.certificateCategoryType != null &&  item.certificateCategoryType == "PURCHASABLE" )
                {
                    // For example, amount 25 and name "gift" become "$25 GIFT".
                    item.name = $"${item.amount} {item.name.ToUpper()}";
                    item.name.ToUpper();
                    PurchasedCertificates.Add(item);
                }
                else
                {
                    item.name = item.name.ToUpper();
                    Certificates.Add(item);
                }
            }
            // The larger of the two counts wins; for example, 3 regular and 5 purchasable items
            // give 5.
            NumberOfItems = Certificates.Count >= PurchasedCertificates.Count ? Certificates.Count : PurchasedCertificates.Count;
        }

        private void RateApp()
        {
            // The event is logged with the profile's pax id before the rate prompt, and the
            // null-conditional calls skip a missing logger or rate service.
            AppLoggerService?.AddEvent(CustomEvents.CertificateRate, new KeyValuePair<string, string>("pax_Id", _myProfileService.PaxId));
            _rateService?.InvokeRate();
        }

        private async Task CloseViewMethod()
        {
            try
            {
                if (navigatedFromHIW)
                {
                    navigatedFromHIW = false;
                }

                // Popups are cleared before the absolute navigation to the Home tab of the tab
                // navigator.
                await NavigationService.ClearPopupStackAsync();
                await NavigationService.NavigateAsync("/HamburguerMenu/TabNavigator?=Home");
            }
            catch (Exception e)
            {
                // Navigation failures are written to the console and not logged through
                // AppLoggerService.
                Console.WriteLine(e);
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            bool isPopClosing = false;
            // When a modal closes back onto this page, the method returns before any other step,
            // including the reload.
            if (parameters.TryGetValue("modalClosing", out isPopClosing) && isPopClosing)
            {
                return;
            }

            // Arriving after a purchase selects the second tab and updates the tab-bar flags to
            // match.
            if (parameters.ContainsKey("fromcertpurchased"))
            {
                IndexSelected = 1;
                TabIndexChanged();
            }

            if (parameters.ContainsKey("certificateRedeemedSuccessfully"))
            {
                // The parameter's value must be a bool for this cast to succeed.
                isFromSuccessfulRedeem = (bool)parameters["certificateRedeemedSuccessfully"];
            }

            // Reset on every navigation, so it is true only when this navigation passed "hiw".
            navigatedFromHIW = parameters.ContainsKey("hiw");

            await Task.Run(() =>
            {
                AppLoggerService.AddNavigationEntry(Screens.AvailableCertificates);
            });
            await RunSafe(LoadCertificates());
        }

        public override async void OnAppearing()
        {
            try
            {
                RibbonOptions = TabsList;

                // The flag stays set until a later navigation passes the redeem parameter with
                // false, so every appearance in between calls RateApp.
                if (isFromSuccessfulRedeem)
                {
                    RateApp();
                }
            }
            catch (Exception ex)
            {
                AppLoggerService.AddError(ex);
            }
        }

        public override void OnDisappearing()
        {
        }
    }
}
