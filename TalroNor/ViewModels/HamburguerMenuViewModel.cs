/*
 * Drives the hamburger side menu. It builds the menu items once from the menu service, keeps each
 * item's selection in step with the active tab, and shows inbox and cart counts as badges. Two
 * event-aggregator subscriptions made in the constructor feed it: toggle events open or close the
 * menu, and tab events set CurrentTab. Destroy removes both subscriptions. Setting CurrentTab,
 * InboxBadgeNumber or IsPresented is routed through the OnPropertyChanged override, which updates
 * the matching menu items straight away. Choosing an item runs Navigate, which picks tab, page,
 * sign-out or web-page navigation from the item's key and then closes the menu.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Notifications;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models.HamburguerMenu;
using TalroNor.Events;
using TalroNor.Interfaces;
using TalroNor.ViewModels.Base;
using TalroNorSQLite;
using Prism.AppModel;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using MenuItem = TalroNor.CORE.Models.HamburguerMenu.MenuItem;

namespace TalroNor.ViewModels
{
    internal class HamburguerMenuViewModel : BaseViewModel, IInitializeAsync, IPageLifecycleAware
    {
        /// <summary>
        /// While this stays empty, AddMenuItem marks the cart item as the selected one.
        /// </summary>
        private string _currentTab = string.Empty;
        private readonly IAppNotificationsService _appNotificationsService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IMyProfileService _myProfileService;
        private readonly IHamburguerMenuService _hamburguerMenuService;
        /// <summary>
        /// The tokens are kept so Destroy can unsubscribe exactly these handlers.
        /// </summary>
        private SubscriptionToken _toggleMenuEventToken;
        private SubscriptionToken _selectedTabEventToken;
        private int _inboxBadgeNumber;
        private bool _isPresented;
        private MenuItem _selectedMenuItem;

        #region Bindable Properties

        public string CurrentTab
        {
            get => _currentTab;
            set => SetProperty(ref _currentTab, value);
        }

        public int InboxBadgeNumber
        {
            get => _inboxBadgeNumber;
            set => SetProperty(ref _inboxBadgeNumber, value);
        }
        /// <summary>
        /// Filled once by FillMenu; later appearances reuse the same items and only refresh the
        /// inbox badge.
        /// </summary>
        public ObservableCollection<MenuItem> MenuItemsList { get; set; }
        #endregion bindable

        #region Commands

        /// <summary>
        /// Acts on SelectedMenuItem, so the view must set that property before executing the
        /// command.
        /// </summary>
        public DelegateCommand NavigateCommand { get; private set; }

        #endregion command

        public string AppVersionInfo { get; set; }
        public bool IsPresented
        {
            get => _isPresented;
            set => SetProperty(ref _isPresented, value);
        }

        public MenuItem SelectedMenuItem
        {
            get => _selectedMenuItem;
            set => SetProperty(ref _selectedMenuItem, value);
        }

        public HamburguerMenuViewModel(IMyProfileService myProfileService, INavigationService navigationService,
            IAppLoggerService appLoggerService, IEventAggregator eventAggregator,
            IHamburguerMenuService hamburguerMenuService, IAppNotificationsService appNotificationsService,
            IAuthenticationService authenticationService)
            : base(navigationService, appLoggerService, eventAggregator)
        {
            _myProfileService = myProfileService;
            MenuItemsList = new ObservableCollection<MenuItem>();
            // ObservesCanExecute ties the command's enabled state to AllowTap and re-queries it
            // whenever AllowTap raises a change.
            NavigateCommand = new DelegateCommand(async () => 
                    await RunSafe(Navigate()))
                .ObservesCanExecute(() => AllowTap);
            _appNotificationsService = appNotificationsService;
            _authenticationService = authenticationService;
            _hamburguerMenuService = hamburguerMenuService;
            
            // For example, version string 2.3.0 with build 41 gives "Version: 2.3.0 (41)".
            AppVersionInfo = "Version: " + AppInfo.VersionString + " (" + AppInfo.BuildString + ")";

            // Both handlers are instance methods, so they keep being called until Destroy
            // unsubscribes them.
            _toggleMenuEventToken = _eventAggregator.GetEvent<ToggleMenuEvent>().Subscribe(ToggleMenuVisibility);
            _selectedTabEventToken = _eventAggregator.GetEvent<SelectedTabEvent>().Subscribe(OnSelectedTabChanged);
        }

        /// <summary>
        /// The method is async void because it overrides a void lifecycle hook; FillMenu catches
        /// and logs its own exceptions.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            await FillMenu();
        }

        public override void Destroy()
        {
            base.Destroy();

            if (_toggleMenuEventToken != null)
            {
                _eventAggregator.GetEvent<ToggleMenuEvent>().Unsubscribe(_toggleMenuEventToken);
            }
            if (_selectedTabEventToken != null)
            {
                _eventAggregator.GetEvent<SelectedTabEvent>().Unsubscribe(_selectedTabEventToken);
            }
        }

        /// <summary>
        /// Each bindable setter ends up here, so menu items follow the properties without separate
        /// calls. The cart count is recomputed only when IsPresented becomes true, which means it
        /// is reread from the local database each time the menu opens.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            if (args.PropertyName == nameof(CurrentTab))
            {
                SelectTabItem(CurrentTab);
            }
            if (args.PropertyName == nameof(InboxBadgeNumber))
            {
                SetInboxBadgeNumber(InboxBadgeNumber);
            }
            if (args.PropertyName == nameof(IsPresented) && IsPresented)
            {
                SetCartBadgeNumber();
            }
        }

        private void OnSelectedTabChanged(string selectedTab)
        {
            CurrentTab = selectedTab;
        }

        /// <summary>
        /// Flips the menu state. Opening the menu also reloads notification data, which can raise
        /// MessagesCount and so update the inbox badge.
        /// </summary>
        private async void ToggleMenuVisibility()
        {
            if (IsPresented)
            {
                await HideMenu();
            }
            else
            {
                await ShowMenu();
            }
        }

        private async Task HideMenu()
        {
            IsPresented = false;

            await Task.Delay(0);
        }

        /// <summary>
        /// If loading notifications fails, the error is logged and IsPresented stays true, so the
        /// menu remains open.
        /// </summary>
        private async Task ShowMenu()
        {
            try
            {
                IsPresented = true;
                await LoadInboxBadge();
            }
            catch (Exception ex)
            {
                AppLogger.AddError(ex);
            }
        }

        /// <summary>
        /// Navigation runs through the view model of the page currently on screen, so it starts
        /// from that page's navigation context. If that page has no BaseViewModel, this menu's own
        /// context is used instead.
        /// </summary>
        private async Task Navigate()
        {
            var currentPage = PageUtilities.GetCurrentPage(Application.Current.MainPage);
            var pageContext = currentPage?.BindingContext is BaseViewModel
                ? (BaseViewModel)currentPage.BindingContext
                : this;

            var pageKey = SelectedMenuItem.Key;
            AppLogger.AddEvent($"{SelectedMenuItem.Title}_from_hamburguer",
                new KeyValuePair<string, string>("pax_Id", _myProfileService.PaxId));

            // These keys switch tabs instead of pushing pages. "Specialist" also passes
            // showFavoriteHcp=true.
            var screensTabRootNavigation = new List<string>()
            {
                "Home",
                "Offers",
                "Rewards",
                "Specialist",
                "GalleryPage",
            };

            if (screensTabRootNavigation.Contains(pageKey))
            {
                INavigationParameters parameters = null;
                if (pageKey == "Specialist")
                {
                    parameters = new NavigationParameters
                    {
                        {"showFavoriteHcp", "true"}
                    };
                }
                await pageContext.NavToTab(pageKey, parameters);
                await HideMenu();
                return;
            }

            // Keys outside the tab list reach this switch; a key that no case matches does nothing
            // here.
            switch (pageKey)
            {
                // These keys push the page from the current context, with the third argument set
                // to true.
                case "PrescribingPage":
                case "ISIPage":
                case "FAQPage":
                case "HIWPage":
                case "TermsAndConditionsPage":
                    // Clear + push need to be NavToPath
                    // To show the static content page over the hamburger
                    await pageContext.NavToPath(pageKey, null, true);
                    break;

                // These keys use an absolute path, so the page opens inside the menu's own
                // navigation page.
                case "ProfilePage":
                case "Inbox":
                case "PurchaseCertsPage":
                    await pageContext.NavToPath($"/HamburguerMenu/CustomNavigationPage/{pageKey}");
                    break;

                // Sign-out steps run in this order: delete locally stored certificates, log the
                // event, log out, then navigate to the absolute "/Login" path.
                case "SignOut":

                    // Doing a full navigation (NavToPath) 
                    // To Clear all prism navigation history
                    DeleteFrom.DeleteAllCerts();
                    CustomEvents eventType = CustomEvents.info_SignOut;
                    var customParameter = CustomParameters.Click;
                    AppLogger.AddEvent(eventType, customParameter, "SignOut");
                    await _authenticationService.Logout();
                    await pageContext.NavToPath($"/Login");
                    break;
            }

            // After the switch, any key found in this map opens a web page in a static content
            // page.
            var urlsDictionary = new Dictionary<string, string>
            {
                {"legal", "https://www.pharma.example/us/legal?hide=header,footer"},
                {"contactus", "https://loyalty.example/contact?hide=header,footer"},
                {"about", "https://www.pharma.example/us/about-us?hide=header,footer"},
                {"contactFenvenor", "https://www.pharma.example/us/contact-us?hide=header,footer"},
            };

            if (urlsDictionary.ContainsKey(pageKey))
            {
                var name = string.Empty;
                var navigationParameters = new NavigationParameters
                {
                    {"name", pageKey}
                };

                // Android receives a UrlWebViewSource and iOS receives the plain address string,
                // both under "url". For example, key "about" on Android goes to StaticContentPage
                // with name=about and a source holding the mapped address.
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    name = "StaticContentPage";
                    navigationParameters.Add("url", new UrlWebViewSource
                    {
                        Url = urlsDictionary[pageKey],
                    });
                }
                else
                {
                    name = "StaticContentPageIOS";
                    navigationParameters.Add("url", urlsDictionary[pageKey]);
                }

                await pageContext.NavToPath($"{name}", navigationParameters, true);
            }

            // Every route that is not a tab switch ends here and closes the menu.
            await HideMenu();
        }

        /// <summary>
        /// Called by each item's icon command and always navigates by absolute path under the
        /// menu's navigation page. Tapping the cart icon also adds navigateToCart=cart.
        /// </summary>
        private async Task NavigateToIconElement(string pageKey)
        {
            var currentPage = PageUtilities.GetCurrentPage(Application.Current.MainPage);
            var pageContext = currentPage?.BindingContext is BaseViewModel
                ? (BaseViewModel)currentPage.BindingContext
                : this;

            NavigationParameters parameters = new NavigationParameters
            {
                {string.Empty, pageKey}
            };

            if (pageKey == "PurchaseCertsPage")
            {
                parameters.Add("navigateToCart", "cart");
            }

            await pageContext.NavToPath($"/HamburguerMenu/CustomNavigationPage/{pageKey}", parameters);
        }
        /// <summary>
        /// Loads items only while the list is empty. Otherwise it just reapplies the current inbox
        /// count, because the count may have changed since the items were built.
        /// </summary>
        private async Task FillMenu()
        {
            try
            {
                if (MenuItemsList.Count != 0)
                {
                    SetInboxBadgeNumber(InboxBadgeNumber);
                    return;
                }

                MenuItemsList.Clear();

                var menu = await _hamburguerMenuService.FillMenu();
                // When the service returns null, the list stays empty and the next appearance
                // tries again.
                menu?.ForEach(AddMenuItem);
            }
            catch (Exception ex)
            {
                AppLogger.AddError(ex);
            }
        }

        /// <summary>
        /// Selection is set from the current tab. With CurrentTab "Offers", only the item keyed
        /// "Offers" starts selected, and the cart item is selected only when CurrentTab is empty.
        /// Each item gets its own icon command that captures its key.
        /// </summary>
        private void AddMenuItem(MenuItem item)
        {
            item.IsSelected = item.Key == CurrentTab;
            if (item.Key == "Inbox")
            {
                item.BadgeNumber = InboxBadgeNumber;
            }
            if (item.Key == "PurchaseCertsPage")
            {
                item.IsSelected = string.IsNullOrEmpty(CurrentTab);
            }

            item.IconTappedCommand = new DelegateCommand(async () =>
                await NavigateToIconElement(item.Key));

            MenuItemsList.Add(item);
        }

        /// <summary>
        /// Clears the first selected item, selects the item whose key matches, and then always
        /// deselects the cart. As a result, tabName "PurchaseCertsPage" ends with no item selected.
        /// </summary>
        private void SelectTabItem(string tabName)
        {
            var selectedTab = MenuItemsList.Where(item => item.IsSelected).FirstOrDefault();
            if (selectedTab != null)
            {
                selectedTab.IsSelected = false;
            }

            var tabSelectedByNavigation = MenuItemsList.Where(item => item.Key == tabName).FirstOrDefault();
            if (tabSelectedByNavigation != null)
            {
                tabSelectedByNavigation.IsSelected = true;
            }

            var cart = MenuItemsList.Where(item => item.Key == "PurchaseCertsPage").FirstOrDefault();
            if (cart != null)
            {
                cart.IsSelected = false;
            }
        }

        private async Task LoadInboxBadge()
        {
            await _appNotificationsService.LoadData();
        }

        /// <summary>
        /// Seeds the badge from the service's current count before subscribing, so the badge is
        /// correct even if no change event ever fires.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            InboxBadgeNumber = _appNotificationsService.MessagesCount;
            _appNotificationsService.PropertyChanged += AppNotificationsServiceOnPropertyChanged;
            await Task.Delay(0);
        }

        /// <summary>
        /// Only MessagesCount changes are forwarded; the InboxBadgeNumber setter then updates the
        /// inbox item through OnPropertyChanged.
        /// </summary>
        private void AppNotificationsServiceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_appNotificationsService.MessagesCount))
            {
                InboxBadgeNumber = _appNotificationsService.MessagesCount;
            }
        }

        /// <summary>
        /// Does nothing until the menu is filled. In that case the badge is set later, from
        /// InboxBadgeNumber, as items are added.
        /// </summary>
        private void SetInboxBadgeNumber(int number)
        {
            var inboxItem = MenuItemsList.AsParallel().Where(item => item.Key == "Inbox").FirstOrDefault();
            if (inboxItem != null)
            {
                inboxItem.BadgeNumber = number;
            }
        }

        /// <summary>
        /// Sums Quantity over all stored purchase certificates; for example, quantities 2 and 3
        /// give "5". When the query returns null, the count shown is "0".
        /// </summary>
        private void SetCartBadgeNumber()
        {
            string number = TalroNorSQLite.SelectFrom.GetAllPurchaseCerts()?.Sum(element => element.Quantity).ToString();

            if (number == null)
                number = "0";

            var cartItem = MenuItemsList.Where(item => item.Key == "PurchaseCertsPage").FirstOrDefault();
            if (cartItem != null)
            {
                cartItem.IconNumber = number;
            }
        }
    }
}
