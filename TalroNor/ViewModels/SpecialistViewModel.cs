/*
 * Drives the specialist-finder screen. The user enters a city/state or a zip code and picks a
 * radius; the location is geocoded, nearby practices are fetched, ranked and shown both in a list
 * and on a map, and one practice can be stored locally as the user's favourite. ShowResults fills
 * ResultsList and FilteredSpecialistList from the same search result. ApplyFilters rebuilds
 * FilteredSpecialistList from ResultsList through the finder service's filter steps, and both
 * paths then redraw the map pins. Favourite changes go through FavoriteHCP, SaveHCP and RemoveHCP,
 * which write the SQLite store and then swap the affected rows in FilteredSpecialistList so their
 * favourite icon updates. On navigation, CheckIfFavoriteExist loads the stored favourite into the
 * HCP* properties, first running a one-time refresh search while the FavHCPUpdated key is empty.
 */
using Acr.UserDialogs;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models;
using TalroNor.Events;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.SQLite.Tables;
using TalroNor.ViewModels;
using TalroNor.ViewModels.Interfaces;
using ZalteRio.Interfaces;
using ZalteRio.Models.FindYourSpecialist;
using MimeSharp;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using Plugin.Media;
using Newtonsoft.Json;
using Prism;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Pushwoosh;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.PlatformConfiguration;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.CORE.Models.Contentful;
using TalroNor.Interfaces.CustomerJourney;

namespace TalroNor.ViewModels
{
    public class SpecialistViewModel : ViewModelBase, IActiveAware, IHeadeablePageViewModel, IPageLifecycleAware
    {

        private bool _myFavoriteHCP;
        private readonly IMyProfileService _myProfileService;
        private readonly IAppLoggerService _appLoggerService;
        public bool MyFavoriteHCP
        {
            get
            {
                return _myFavoriteHCP;
            }
            set
            {
                SetProperty(ref _myFavoriteHCP, value);
            }
        }

        private bool _isFormValid;
        public bool IsFormValid
        {
            get { return _isFormValid; }
            set { SetProperty(ref _isFormValid, value); }
        }

        //Define map
        public Map MyMap { get; private set; }
        /// <summary>
        /// Holds the picked radius text such as "25 miles". ShowResults sends only the part before
        /// the first whitespace, "25", as the search radius, and CanSubmit requires this to be
        /// non-empty.
        /// </summary>
        private string _rangeSelectedItem;
        public string RangeSelectedItem
        {
            get
            {
                return _rangeSelectedItem;
            }
            set
            {
                SetProperty(ref _rangeSelectedItem, value);
            }
        }
        /// <summary>
        /// Index into RangeList. FillLists starts it at 0, and ValidateCity and ClearView set it to
        /// -1 to clear the picker selection.
        /// </summary>
        private int _rangeSelectedIndex;
        public int RangeSelectedIndex
        {
            get
            {
                return _rangeSelectedIndex;
            }
            set
            {
                SetProperty(ref _rangeSelectedIndex, value);
            }
        }
        /// <summary>
        /// Number of rows in FilteredSpecialistList, refreshed after each search and after
        /// ApplyFilters. ShowEmptyOrResultView also uses it to size the list.
        /// </summary>
        private int _resultCount;
        public int ResultCount
        {
            get
            {
                return _resultCount;
            }
            set
            {
                SetProperty(ref _resultCount, value);
            }
        }
        /// <summary>
        /// Pixel height given to the results list. It starts at 1000 and becomes ResultCount × 287
        /// once results are shown, so 4 rows give 1148.
        /// </summary>
        private int _listHeight;
        public int ListHeight
        {
            get
            {
                return _listHeight;
            }
            set
            {
                SetProperty(ref _listHeight, value);
            }
        }

        /// <summary>
        /// Set to true once a search returns results, which reveals the filter entry point. HideAll
        /// resets it before every search.
        /// </summary>
        private bool _showAdvancedSearch;
        public bool ShowAdvancedSearch
        {
            get
            {
                return _showAdvancedSearch;
            }
            set
            {
                SetProperty(ref _showAdvancedSearch, value);
            }
        }

        /// <summary>
        /// Toggled by ShowAdvancedOptionsCommand and closed again by ApplyFilters.
        /// </summary>
        private bool _showAdvancedSearchForm;
        public bool ShowAdvancedSearchForm
        {
            get
            {
                return _showAdvancedSearchForm;
            }
            set
            {
                SetProperty(ref _showAdvancedSearchForm, value);
            }
        }

        /// <summary>
        /// Toggled by ShowFavoriteDetails. ApplyFilters forces it closed together with the filter
        /// form.
        /// </summary>
        private bool _showDetailsFavorite;
        public bool ShowDetailsFavorite
        {
            get
            {
                return _showDetailsFavorite;
            }
            set
            {
                SetProperty(ref _showDetailsFavorite, value);
            }
        }

        /// <summary>
        /// ShowResultsForm and ShowEmptyLabel are set as a pair by ShowEmptyOrResultView, HideAll
        /// and InitialViewsConfiguration, so the list and the empty message are chosen together.
        /// </summary>
        private bool _showResultsForm;
        public bool ShowResultsForm
        {
            get
            {
                return _showResultsForm;
            }
            set
            {
                SetProperty(ref _showResultsForm, value);
            }
        }
        private bool _showEmptyLabel;
        public bool ShowEmptyLabel
        {
            get
            {
                return _showEmptyLabel;
            }
            set
            {
                SetProperty(ref _showEmptyLabel, value);
            }
        }
        /// <summary>
        /// Passed unchanged to FilterBySpecialty. ClearFilters deselects it through
        /// SpecialtySelectedIndex = -1.
        /// </summary>
        private string _specialtySelectedItem;
        public string SpecialtySelectedItem
        {
            get
            {
                return _specialtySelectedItem;
            }
            set
            {
                SetProperty(ref _specialtySelectedItem, value);
            }
        }
        private int _specialtySelectedIndex;
        public int SpecialtySelectedIndex
        {
            get
            {
                return _specialtySelectedIndex;
            }
            set
            {
                SetProperty(ref _specialtySelectedIndex, value);
            }
        }
        /// <summary>
        /// Passed to SortSpecialListBy. ClearFilters puts it back to the first SortbyList entry,
        /// "Default".
        /// </summary>
        private string _sortbySelectedItem;
        public string SortbySelectedItem
        {
            get
            {
                return _sortbySelectedItem;
            }
            set
            {
                SetProperty(ref _sortbySelectedItem, value);
            }
        }
        private int _sortbySelectedIndex;
        public int SortbySelectedIndex
        {
            get
            {
                return _sortbySelectedIndex;
            }
            set
            {
                SetProperty(ref _sortbySelectedIndex, value);
            }
        }
        /// <summary>
        /// Copy of whichever location text ShowResults searched with: the city/state text when it
        /// is non-empty, otherwise the zip code.
        /// </summary>
        private string _keywordSearch;
        public string KeywordSearch
        {
            get
            {
                return _keywordSearch;
            }
            set
            {
                SetProperty(ref _keywordSearch, value);
            }
        }

        /// <summary>
        /// Filter text for FilterByPracticeName. It is separate from HCPPracticeName, which shows
        /// the stored favourite.
        /// </summary>
        private string _practiceName;
        public string PracticeName
        {
            get
            {
                return _practiceName;
            }
            set
            {
                SetProperty(ref _practiceName, value);
            }
        }

        private string _specialistName;
        public string SpecialistName
        {
            get
            {
                return _specialistName;
            }
            set
            {
                SetProperty(ref _specialistName, value);
            }
        }

        /// <summary>
        /// When true, FilterByOnlyAspireParticipants is asked to narrow the list. It is reset to
        /// false by ClearFilters and at construction.
        /// </summary>
        private bool _participantsOnlyCheck;
        public bool ParticipantsOnlyCheck
        {
            get
            {
                return _participantsOnlyCheck;
            }
            set
            {
                SetProperty(ref _participantsOnlyCheck, value);
            }
        }

        /// <summary>
        /// True while a stored favourite is shown. DisplayFavorite and the favourite toggles set
        /// it, and RemoveHCP clears it.
        /// </summary>
        private bool _showFavorite;
        public bool ShowFavorite
        {
            get
            {
                return _showFavorite;
            }
            set
            {
                SetProperty(ref _showFavorite, value);
            }
        }

        /// <summary>
        /// This and the other HCP* properties below mirror the stored favourite and are filled only
        /// by DisplayFavorite.
        /// </summary>
        private string _hCPPracticeName;
        public string HCPPracticeName
        {
            get
            {
                return _hCPPracticeName;
            }
            set
            {
                SetProperty(ref _hCPPracticeName, value);
            }
        }

        /// <summary>
        /// Text for the empty-results view. ShowResults picks it depending on whether geocoding
        /// found the entered location.
        /// </summary>
        private string _errorMessage;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value);
            }
        }

        private string _hCPPhone;
        public string HCPPhone
        {
            get
            {
                return _hCPPhone;
            }
            set
            {
                SetProperty(ref _hCPPhone, value);
                // FormattedHCPPhone is computed from HCPPhone and has no setter of its own, so its
                // change is raised here; without it, bound views would keep showing the old text.
                RaisePropertyChanged(nameof(FormattedHCPPhone));
            }
        }

        /// <summary>
        /// Strips every non-digit character, then rewrites each run of ten digits from the left as
        /// "(ddd) ddd-dddd". For example "555.123.4567" becomes "5551234567" and then "(555)
        /// 123-4567". Text with fewer than ten digits comes back as digits only, so "12-34" gives
        /// "1234". Null or blank input is returned unchanged.
        /// </summary>
        public string FormattedHCPPhone
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(HCPPhone))
                {
                    var phoneWipeRegEx = new Regex("[^0-9]");
                    var phoneFormatRegEx = new Regex("(\\d{3})(\\d{3})(\\d{4})");

                    string formattedPhone = phoneWipeRegEx.Replace(HCPPhone, "");
                    formattedPhone = phoneFormatRegEx.Replace(formattedPhone, "($1) $2-$3");

                    return formattedPhone;
                }
                return HCPPhone;
            }
        }

        private string _hCPSpecialistName;
        public string HCPSpecialistName
        {
            get
            {
                return _hCPSpecialistName;
            }
            set
            {
                SetProperty(ref _hCPSpecialistName, value);
            }
        }

        private string _hCPAddress;
        public string HCPAddress
        {
            get
            {
                return _hCPAddress;
            }
            set
            {
                SetProperty(ref _hCPAddress, value);
            }
        }

        private string _hCPCity;
        public string HCPCity
        {
            get
            {
                return _hCPCity;
            }
            set
            {
                SetProperty(ref _hCPCity, value);
            }
        }

        private string _hCPState;
        public string HCPState
        {
            get
            {
                return _hCPState;
            }
            set
            {
                SetProperty(ref _hCPState, value);
            }
        }

        private string _hCPAdditionalAddress;
        public string HCPAdditionalAddress
        {
            get
            {
                return _hCPAdditionalAddress;
            }
            set
            {
                SetProperty(ref _hCPAdditionalAddress, value);
            }
        }

        /// <summary>
        /// Holds the favourite's distance rounded to one decimal, so 3.46 is shown as "3.5".
        /// </summary>
        private string _hCPDistance;
        public string HCPDistance
        {
            get
            {
                return _hCPDistance;
            }
            set
            {
                SetProperty(ref _hCPDistance, value);
            }
        }

        private string _hCPPracticeURL;
        public string HCPPracticeURL
        {
            get
            {
                return _hCPPracticeURL;
            }
            set
            {
                SetProperty(ref _hCPPracticeURL, value);
            }
        }

        /// <summary>
        /// Only one of CityStateSearch and ZipCodeSearch is meant to hold text. ValidateCity
        /// empties the other one, and ShowResults prefers the city/state text whenever it is
        /// non-empty.
        /// </summary>
        private string _cityStateSearch;
        public string CityStateSearch
        {
            get
            {
                return _cityStateSearch;
            }
            set
            {
                SetProperty(ref _cityStateSearch, value);
            }
        }

        private string _zipCodeSearch;
        public string ZipCodeSearch
        {
            get
            {
                return _zipCodeSearch;
            }
            set
            {
                SetProperty(ref _zipCodeSearch, value);
            }
        }

        private string _hCPEmail;
        public string HCPEmail
        {
            get
            {
                return _hCPEmail;
            }
            set
            {
                SetProperty(ref _hCPEmail, value);
            }
        }

        /// <summary>
        /// Raised by RaiseIsActiveChanged each time IsActive actually changes value, as
        /// IActiveAware expects.
        /// </summary>
        public event EventHandler IsActiveChanged;
        private bool _HCPAspire;
        public bool HCPAspire
        {
            get
            {
                return _HCPAspire;
            }
            set
            {
                SetProperty(ref _HCPAspire, value);
            }
        }
        private bool _HCPWebAvailable;
        public bool HCPWebAvailable
        {
            get
            {
                return _HCPWebAvailable;
            }
            set
            {
                SetProperty(ref _HCPWebAvailable, value);
            }
        }

        private bool _HCPEmailAvailable;
        public bool HCPEmailAvailable
        {
            get
            {
                return _HCPEmailAvailable;
            }
            set
            {
                SetProperty(ref _HCPEmailAvailable, value);
            }
        }

        private bool _HCPMultipleSpecialists;
        public bool HCPMultipleSpecialists
        {
            get
            {
                return _HCPMultipleSpecialists;
            }
            set
            {
                SetProperty(ref _HCPMultipleSpecialists, value);
            }
        }

        private bool _HCPSingleSpecialist;
        public bool HCPSingleSpecialist
        {
            get
            {
                return _HCPSingleSpecialist;
            }
            set
            {
                SetProperty(ref _HCPSingleSpecialist, value);
            }
        }

        private List<string> _HCPSpecialists;
        public List<string> HCPSpecialists
        {
            get
            {
                return _HCPSpecialists;
            }
            set
            {
                SetProperty(ref _HCPSpecialists, value);
            }
        }

        private bool _isActive;

        /// <summary>
        /// Layout overrides read by the base page: white background, zero padding and no outer
        /// scrolling.
        /// </summary>
        public override Xamarin.Forms.Color ContentBackgroundColor { get { return Xamarin.Forms.Color.White; } }
        public override Xamarin.Forms.Thickness ContentPadding { get { return new Xamarin.Forms.Thickness(0); } }
        public override Xamarin.Forms.ScrollOrientation ScrollOrientation { get { return Xamarin.Forms.ScrollOrientation.Neither; } }
        /// <summary>
        /// The getter always returns "MY SPECIALIST". The setter writes base.Title, which this
        /// getter never reads back.
        /// </summary>
        public override string Title { get => "MY SPECIALIST"; set => base.Title = value; }
        /// <summary>
        /// SetProperty runs RaiseIsActiveChanged only when the new value differs from the stored
        /// one.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                SetProperty(ref _isActive, value, RaiseIsActiveChanged);
            }
        }
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string MyHCPPracticeName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Bound from the view. Commands with a Result parameter receive the tapped row; the four
        /// Object-parameter navigation commands act on the stored favourite instead.
        /// </summary>
        public DelegateCommand ShowResultsCommand { get; set; }
        public DelegateCommand ShowAdvancedOptionsCommand { get; set; }
        public DelegateCommand ShowFavoriteDetails { get; set; }
        public DelegateCommand ApplyFiltersCommand { get; set; }
        public DelegateCommand<Result> FavoriteSelectCommand { get; set; }
        public DelegateCommand<Result> MapSelectCommand { get; set; }
        public DelegateCommand<Object> MapNavigationCommand { get; set; }
        public DelegateCommand<Object> EmailNavigationCommand { get; set; }
        public DelegateCommand<Object> WebNavigationCommand { get; set; }
        public DelegateCommand<Object> PhoneNavigationCommand { get; set; }
        public DelegateCommand UnselectFavorite { get; set; }
        public DelegateCommand FavoriteMapLocation { get; set; }
        public DelegateCommand<Result> ShowMultipleSpecialistsCommand { get; set; }
        public DelegateCommand<Result> ShowBrandsCommand { get; set; }
        public DelegateCommand<string> ValidateCityCommand { get; set; }
        private readonly IContentfulService _contentfulService;
        public IFindYourSpecialist FindYourSpecialist { get; set; }
        public IExternal ExternalService { get; set; }
        public IPushwooshService PushwooshService { get; private set; }
        public ISpecialistFinderService SpecialistFinderService { get; set; }
        public IGeolocationService GeolocationService { get; set; }
        public IMapService MapService { get; set; }
        private TalroNor.Interfaces.CustomerJourney.ICustomerMilestoneService _customerMilestoneService { get; set; }
        private IPageDialogService _pageDialogService { get; set; }
        /// <summary>
        /// Picker sources built by FillLists. Each RangeList entry begins with the mile count that
        /// ShowResults extracts as the radius.
        /// </summary>
        public ObservableCollection<string> RangeList { get; set; }
        public ObservableCollection<string> SpecialtyList { get; set; }
        public ObservableCollection<string> SortbyList { get; set; }
        /// <summary>
        /// Full result set of the last search, in ranked order. ApplyFilters always starts from it,
        /// so filtering never narrows an already filtered list.
        /// </summary>
        public ObservableCollection<Result> ResultsList { get; set; }
        /// <summary>
        /// ShowResults and ApplyFilters assign the ResultsList instance itself here, not a copy.
        /// </summary>
        public ObservableCollection<Result> OriginalResultsList { get; set; }
	    /// <summary>
	    /// Rows currently shown on screen. Single rows are swapped through ReportItemChange, which
	    /// puts a new Result object at the same index, rather than being edited in place. The map
	    /// pins are drawn from this list.
	    /// </summary>
	    public SmartCollection<Result> FilteredSpecialistList {get; set; }
        /// <summary>
        /// Pin collection that MapService.DisplayInMap fills for MyMap.
        /// </summary>
        public ObservableCollection<Pin> Locations { get; set; }
        /// <summary>
        /// Maps brand name to image URL and is filled asynchronously by LoadContentfulBrandImages.
        /// NewBrand looks names up here, so logos built before loading finishes get an empty image.
        /// </summary>
        private Dictionary<string, string> BrandImagesUrls { get; set; }
        private string UrlScheme = "https:";

        /// <summary>
        /// Stores the injected services, builds the commands, creates empty collections and a Map,
        /// sets the default list height, fills the pickers (which also starts the brand image load)
        /// and sets the initial panel visibility. Nothing is searched until ShowResultsCommand
        /// runs.
        /// </summary>
        public SpecialistViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator, IFindYourSpecialist findYourSpecialist, IExternal externalService,
            IPushwooshService pushwooshService, ISpecialistFinderService specialistFinderService, IMyProfileService myProfileService, IGeolocationService geolocationService, IMapService mapService, TalroNor.Interfaces.CustomerJourney.ICustomerMilestoneService customerMilestone, IContentfulService contentfulService, IAppLoggerService appLoggerService)
                             : base(navigationService, pageDialogService, eventAggregator)
        {
            _contentfulService = contentfulService;
            _pageDialogService = pageDialogService;
            this.FindYourSpecialist = findYourSpecialist;
            this.ExternalService = externalService;
            _myProfileService = myProfileService;
            this.PushwooshService = pushwooshService;
            this.SpecialistFinderService = specialistFinderService;
            this.GeolocationService = geolocationService;
            this.MapService = mapService;
            _customerMilestoneService = customerMilestone;
            _appLoggerService = appLoggerService;

            // Runs ShowResults through RunSafe. ObservesProperty makes Prism re-check CanSubmit
            // whenever the range, city/state or zip text changes, so the button enables as soon as
            // a range and one location are filled.
            this.ShowResultsCommand = new DelegateCommand(async () =>
             await RunSafe(ShowResults())
            , CanSubmit)
                .ObservesProperty(() => RangeSelectedItem)
                .ObservesProperty(() => CityStateSearch)
                .ObservesProperty(() => ZipCodeSearch);

            // Created before FillLists starts the brand image load that writes into it.
            BrandImagesUrls = new Dictionary<string, string>();

            this.ShowAdvancedOptionsCommand = new DelegateCommand(ShowAdvancedOptions);
            this.ApplyFiltersCommand = new DelegateCommand(async () =>
            {
                await ApplyFilters();
            });
            // FavoriteHCPSelection is async void, so this command returns before the favourite is
            // saved.
            FavoriteSelectCommand = new DelegateCommand<Result>((obj) =>
            {
                FavoriteHCPSelection(obj);
            });
            // Opens the external maps app at the tapped row's coordinates.
            MapSelectCommand = new DelegateCommand<Result>(async (obj) =>
            {
                await MapHCPSelection(obj);
            });
            // This command and the three after it act on the favourite read from SQLite at tap
            // time; the command parameter is not used.
            MapNavigationCommand = new DelegateCommand<Object>(async (obj) =>
            {
                await MapHCPNavigation(obj);
            });
            EmailNavigationCommand = new DelegateCommand<Object>(async (obj) =>
            {
                await EmailHCPNavigation(obj);
            });
            WebNavigationCommand = new DelegateCommand<Object>(async (obj) =>
            {
                await WebHCPNavigation(obj);
            });
            PhoneNavigationCommand = new DelegateCommand<Object>(async (obj) =>
            {
                await PhoneHCPNavigation(obj);
            });
            // Deletes the stored favourite and clears its icon in the shown rows.
            UnselectFavorite = new DelegateCommand(async () =>
            {
                await RemoveHCP();
            }
            );
            FavoriteMapLocation = new DelegateCommand(async () =>
            {
                await FavoriteMapHCPSelection();
            });
            ShowFavoriteDetails = new DelegateCommand(DisplayFavoriteDetails);
            ValidateCityCommand = new DelegateCommand<string>(ValidateCity);

            // The collections are created here, before InitialViewsConfiguration reads
            // FilteredSpecialistList.Count.
            ResultsList = new ObservableCollection<Result>();
            FilteredSpecialistList = new SmartCollection<Result>();
            Locations = new ObservableCollection<Pin>();
            MyMap = new Map();
	
            ShowMultipleSpecialistsCommand = new DelegateCommand<Result>((obj) =>
            {
                ShowMultipleSpecialists(obj);
            });

            ShowBrandsCommand = new DelegateCommand<Result>((obj) =>
            {
                ShowBrands(obj);
            });
            // Placeholder height until results are counted by ShowEmptyOrResultView.
            ListHeight = 1000;
            // FillLists must run before anything reads RangeList or SortbyList, such as
            // ClearFilters and ValidateCity.
            FillLists();
            InitialViewsConfiguration();
        }

        /// <summary>
        /// Dials the phone number of the stored favourite. Any failure, including the lack of a
        /// stored favourite, is sent to analytics as an exception and otherwise swallowed.
        /// </summary>
        private async Task PhoneHCPNavigation(object obj)
        {
            try
            {
                PhoneDialer.Open(TalroNorSQLite.SelectFrom.GetFavoriteHCP().Phone);
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }
        /// <summary>
        /// Opens the stored favourite's practice URL in the system handler. A value that is not a
        /// valid absolute URI makes the Uri constructor throw, and that exception is reported to
        /// analytics.
        /// </summary>
        private async Task WebHCPNavigation(object obj)
        {
            try
            {
                await Launcher.OpenAsync(new Uri(TalroNorSQLite.SelectFrom.GetFavoriteHCP().PracticeURL));
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }
        private async Task EmailHCPNavigation(object obj)
        {
            try
            {
                var favHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
                await Launcher.OpenAsync(new Uri("mailto:" + favHCP.Email));
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }
        private async Task MapHCPNavigation(object obj)
        {
            try
            {
                var favHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
                await CrossExternalMaps.Current.NavigateTo(favHCP.Address, Convert.ToDouble(favHCP.Latitude), Convert.ToDouble(favHCP.Longitude));
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// Shows the brands of the specialist selected in HMI
        /// </summary>
        /// <param name="obj">The Specialist selected to show the brands</param>
        private void ShowBrands(Result obj)
        {
            //Search for the specialist in the filtered list based on the object we recieved
            var collection = FilteredSpecialistList;
            // IndexOf uses Result's equality, so obj has to be an element currently in the list.
            // itemToChange and replacementItem are both that same element.
            int index = collection.IndexOf(obj);
            var itemToChange = collection[index];
            var replacementItem = collection.ElementAt(index);
            //Invert the Brand property to show the brand logos or hide them
            if (itemToChange != null && replacementItem != null)
            {
                // Copies the row with ProductsOfferedVisible inverted. Only the fields listed are
                // carried over; any other Result field is left at its default in the copy.
                Result newItem = new Result
                {
                    Favorited = itemToChange.Favorited,
                    Id = itemToChange.Id,
                    PracticeName = itemToChange.PracticeName,
                    BrandLogos = itemToChange.BrandLogos,
                    Phone = itemToChange.Phone,
                    Specialists = itemToChange.Specialists,
                    Address = itemToChange.Address,
                    City = itemToChange.City,
                    State = itemToChange.State,
                    Latitude = itemToChange.Latitude,
                    Longitude = itemToChange.Longitude,
                    Distance = itemToChange.Distance,
                    Aspire = itemToChange.Aspire,
                    IsMultiple = itemToChange.IsMultiple,
                    IsEmailAvailable = itemToChange.IsEmailAvailable,
                    IsWebAvailable = itemToChange.IsWebAvailable,
                    Email = itemToChange.Email,
                    PracticeURL = itemToChange.PracticeURL,
                    SpecialistsHeight = itemToChange.SpecialistsHeight,
                    IsSingle=itemToChange.IsSingle,
                    ProductsOfferedVisible = !itemToChange.ProductsOfferedVisible,
                    ShowMultiple = itemToChange.ShowMultiple
                };
                //Replace the item (old item will we hidden and new item with Brand property with inverted vlaue will be shown.)
                FilteredSpecialistList.ReportItemChange(replacementItem, newItem, index);
            }
        }

        /// <summary>
        /// Shows the multiple specialists of the specialist selected in HMI
        /// </summary>
        /// <param name="obj">The Specialist selected to show the brands</param>
        private void ShowMultipleSpecialists(Result obj)
        {
            //Search for the specialist in the filtered list based on the object we recieved
            var collection = FilteredSpecialistList;
            // Same lookup as in ShowBrands: obj has to be in the list, and both locals refer to
            // the element at that index.
            int index = collection.IndexOf(obj);
            var itemToChange = collection[index];
            var replacementItem = collection.ElementAt(index);
            // The copy flips ShowMultiple and keeps the other listed fields. Any Result field not
            // listed is left at its default in the copy.
            Result newItem = new Result
            {
                Favorited = itemToChange.Favorited,
                Id = itemToChange.Id,
                PracticeName = itemToChange.PracticeName,
                Phone = itemToChange.Phone,
                Specialists = itemToChange.Specialists,
                BrandLogos = itemToChange.BrandLogos,
                Address = itemToChange.Address,
                City = itemToChange.City,
                State = itemToChange.State,
                Latitude = itemToChange.Latitude,
                Longitude = itemToChange.Longitude,
                Distance = itemToChange.Distance,
                Aspire = itemToChange.Aspire,
                IsMultiple = itemToChange.IsMultiple,
                IsEmailAvailable = itemToChange.IsEmailAvailable,
                IsWebAvailable = itemToChange.IsWebAvailable,
                Email = itemToChange.Email,
                PracticeURL = itemToChange.PracticeURL,
                //Restore the height of the specialist list view, and display an extra height (since we have 1 extra item for brand images)
                SpecialistsHeight = !itemToChange.ShowMultiple ? (itemToChange.Specialists.Count * 45) + 90 : 50,
                IsSingle=itemToChange.IsSingle,
                ProductsOfferedVisible = itemToChange.ProductsOfferedVisible,
                ShowMultiple= !itemToChange.ShowMultiple
            };
            //Replace the item (old item will we hidden and new item with ShowBrands will be shown.)
            FilteredSpecialistList.ReportItemChange(replacementItem, newItem, index);
        }

        /// <summary>
        /// Resets the screen, geocodes the entered location, searches around it with the picked
        /// radius and fills the list and map. The location text is the city/state when that is
        /// non-empty, otherwise the zip code, and that same choice is repeated at each use below.
        /// </summary>
        private async Task ShowResults()
        {
            HideKeyboard();
            // HideAll empties both result lists first, so an empty or failed search ends with the
            // empty-results view.
            HideAll();
            try
            {
                KeywordSearch = string.IsNullOrEmpty(CityStateSearch) ? ZipCodeSearch : CityStateSearch;

                //Analytic event
                _appLoggerService.AddEvent(CustomEvents.Specialist_Search, new KeyValuePair<string, string>("pax_Id", _myProfileService.PaxId));

                // Returns without searching when both location fields are empty or no range is
                // picked.
                if (!string.IsNullOrEmpty(string.IsNullOrEmpty(CityStateSearch) ? ZipCodeSearch : CityStateSearch))
                {
                    if (!string.IsNullOrEmpty(RangeSelectedItem))
                    {
                        var latitude = 0.0;
                        var longitude = 0.0;
                        // Only the first geocoding match is used. If nothing matches, latitude and
                        // longitude stay 0.0, ErrorMessage asks the user to check the location,
                        // and the search below still runs with "0" and "0".
                        var result = await GeolocationService.GetGeolocationData(string.IsNullOrEmpty(CityStateSearch) ? ZipCodeSearch : CityStateSearch);

                        if (result != null && result.results.Count > 0)
                        {
                            latitude = result.results[0].geometry.location.lat;
                            longitude = result.results[0].geometry.location.lng;
                            // This is the message the empty view shows when the geocoded area has
                            // no specialists.
                            ErrorMessage = "No specialist found in this area";
                        }
                        else
                            ErrorMessage = "No results found. Please check the entered location.";
                            
                        if (latitude.ToString() != null && longitude.ToString() != null)
                        {
                            // Split(null) splits on whitespace, so "25 miles" yields "25", which
                            // is sent as the radius.
                            var resultRangeStr = RangeSelectedItem.Split(null);
                            var resultRange = resultRangeStr[0];
                            //Analytic event
                            _appLoggerService.AddEvent(CustomEvents.Specialist_Locator, new Dictionary<string, string>() {
                                { CustomParameters.Latitude, latitude.ToString() },
                                { CustomParameters.Longitude, longitude.ToString() },
                                { CustomParameters.Radius, resultRange.ToString() },
                                { CustomParameters.CityStateZipCode, string.IsNullOrEmpty(CityStateSearch) ? ZipCodeSearch : CityStateSearch }
                            });
                            // The last argument is true exactly when the city/state field is
                            // empty.
                            var results = await SpecialistFinderService.GetAllSpecialListResults(string.IsNullOrEmpty(CityStateSearch) ? ZipCodeSearch : CityStateSearch, latitude.ToString(), longitude.ToString(), resultRange.ToString(), string.IsNullOrEmpty(CityStateSearch));
                         
                            // The lists are filled only when the search reports at least one
                            // result; otherwise they stay empty from HideAll.
                            if (results != null && results.TotalCount > 0)
                            {
                                // Both lists receive the same Result objects. FillCollection
                                // clears FilteredSpecialistList on every call, so the second call
                                // is the one that leaves it filled. The zip text is passed even
                                // for city searches, where it may be empty.
                                await FillCollection(ResultsList, results, ZipCodeSearch);
                                await FillCollection(FilteredSpecialistList, results, ZipCodeSearch);

                                // Pins are drawn from the filtered list, which at this point holds
                                // every result.
                                await MapService.DisplayInMap(Locations, MyMap, FilteredSpecialistList, CityStateSearch, ZipCodeSearch);

                                ShowAdvancedSearch = true;

                                OriginalResultsList = new ObservableCollection<Result>();
                                // OriginalResultsList ends up being the same instance as
                                // ResultsList.
                                OriginalResultsList = ResultsList;
                            }


                            // Runs whether or not results came back, so the empty label or the
                            // list is chosen from the current counts. ClearFilters then resets the
                            // filter form to match the new, unfiltered list. The
                            // ScrollListWhereSearch message lets the page scroll to the results.
                            ShowEmptyOrResultView();
                            ClearFilters();
                            Xamarin.Forms.MessagingCenter.Send<Object>(this, "ScrollListWhereSearch");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the search chain ends here, leaving the emptied lists and hidden
                // panels from HideAll.
                PrintExceptions(ex);                
            }
        }

        /// <summary>
        /// Fills the collection specified as parameter with the specialist items from the search result specified as parameter
        /// The Brands field is a little special since it is just a list of strings and in HMI we need to filter their Empty or
        /// Null status before showing them in the HMI
        /// </summary>
        /// <param name="collection">The collection to full</param>
        /// <param name="items">The search result to fill the collection with</param>
        /// <returns></returns>
        private async Task FillCollection(ObservableCollection<Result> collection, Search items, string zipCode = null)
        {
            try
            {
                var itemsSorted = new List<Result>();

                // Without a zip, results are ranked by TotalDollars, highest first. With a zip,
                // rows whose Zip contains the entered text come first, and each group is ranked by
                // TotalDollars descending, then Distance ascending. For "10001", a row in 10001
                // with 500 therefore comes before a row in 10002 with 900.
                if (string.IsNullOrEmpty(zipCode))
                {
                    // A null search or result list leaves itemsSorted null here, so the loop below
                    // throws and the exception goes to PrintExceptions without adding anything.
                    itemsSorted = items?.Results?.OrderByDescending(x => x.TotalDollars).ToList();
                }
                else
                {
                    var itemsZipCode = items?.Results?.Where(x => x.Zip.Contains(zipCode)).OrderByDescending(x => x.TotalDollars).ThenBy(x => x.Distance).ToList();
                    var itemsRest = items?.Results?.Where(x => !x.Zip.Contains(zipCode)).OrderByDescending(x => x.TotalDollars).ThenBy(x => x.Distance).ToList();

                    itemsSorted.AddRange(itemsZipCode);
                    itemsSorted.AddRange(itemsRest);
                }

                // Clears FilteredSpecialistList whatever collection was passed in, so filling
                // ResultsList also empties the filtered list.
                FilteredSpecialistList.Clear();
                // Rows are marked as favourite by matching their Id against this stored record.
                var myFavoriteHcp = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
                var oldFavHcp = myFavoriteHcp?.PracticeName;
                var oldFavHcpAddress = myFavoriteHcp?.Address;

                // The en-US TextInfo is applied after lowercasing, so all-caps data such as "MAIN
                // ST" shows as "Main St".
                var ci = new System.Globalization.CultureInfo("en-US");
                var textInfo = ci.TextInfo;

                foreach(var item in itemsSorted)
                {
                    item.Favorited = (bool)(myFavoriteHcp !=null && item.Id == myFavoriteHcp.Id  ? true : false);
                    item.PracticeName = textInfo.ToTitleCase(item.PracticeName.ToLower());
                    item.Address = textInfo.ToTitleCase(item.Address.ToLower());
                    item.City = textInfo.ToTitleCase(item.City.ToLower());
                    // IsMultiple and IsSingle come from the specialist count. SpecialistsHeight
                    // 40, ShowMultiple false and ProductsOfferedVisible false start every row
                    // collapsed with its brands hidden.
                    item.IsMultiple = item.Specialists.Count > 1 ? true : false;
                    item.IsSingle = !item.IsMultiple;
                    item.SpecialistsHeight = 40;
                    item.IsEmailAvailable = !string.IsNullOrEmpty(item.Email);
                    item.IsWebAvailable = !string.IsNullOrEmpty(item.PracticeURL);
                    // Only the first specialist name is title-cased.
                    item.Specialists[0] = textInfo.ToTitleCase(item.Specialists[0].ToLower());
                    item.ShowMultiple = false;
                    item.ProductsOfferedVisible = false;
                    if (item != null)
                    {
                        item.BrandLogos = new List<ZalteRio.Models.FindYourSpecialist.BrandLogo>();
                        var brandsList = new List<ZalteRio.Models.FindYourSpecialist.BrandLogo>();
                        // Every row gets exactly nine logo entries, one per brand flag. A brand
                        // whose flag is false is given the marker name "NoImage", which NewBrand
                        // never looks up.
                        brandsList.Add(NewBrand(item.RestyLane, item.RestyLane ? "Restylane" : "NoImage"));
                        brandsList.Add(NewBrand(item.Defyne, item.Defyne ? "Restylane Defyne" : "NoImage"));
                        brandsList.Add(NewBrand(item.Lyft, item.Lyft ? "Restylane Lyft" : "NoImage"));
                        brandsList.Add(NewBrand(item.Refyne, item.Refyne ? "Restylane Refyne" : "NoImage"));
                        brandsList.Add(NewBrand(item.Silk, item.Silk ? "Restylane Silk" : "NoImage"));
                        brandsList.Add(NewBrand(item.Sculptraaes, item.Sculptraaes ? "Sculptra" : "NoImage"));
                        brandsList.Add(NewBrand(item.Contour, item.Contour ? "Restylane Contour" : "NoImage"));
                        brandsList.Add(NewBrand(item.Kysse, item.Kysse ? "Restylane Kysse" : "NoImage"));
                        brandsList.Add(NewBrand(item.Dysport, item.Dysport ? "Dysport" : "NoImage"));
                        // Logos with an image URL come first, then, within each group, those with
                        // IsBrandVisible false before true. OrderBy is stable, so equal entries
                        // keep the order they were added in. A brand gets a URL only when its flag
                        // is true, so available brands lead and absent ones trail.
                        brandsList = brandsList.OrderBy(x => string.IsNullOrEmpty(x.BrandImageResource)).ThenBy(x => x.IsBrandVisible).ToList();
                        item.BrandLogos = brandsList;
                    }
                    // Each Add raises its own change notification on the target collection.
                    collection.Add(item);
                }
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
            }
        }

        /// <summary>
        /// Creates a new BrandLogo instance to populate the BrandLogos prorperty on each specialist item
        /// </summary>
        /// <param name="brandIsVisible">The brand visible property (on/off)</param>
        /// <param name="brandName">The brand name</param>
        /// <returns></returns>
        private ZalteRio.Models.FindYourSpecialist.BrandLogo NewBrand(bool brandIsVisible, string brandName)
        {
            // Looks up a URL only for real brand names. "NoImage", or a name not yet loaded into
            // BrandImagesUrls, gives an empty BrandImageResource. Visibility is copied as given.
            return new ZalteRio.Models.FindYourSpecialist.BrandLogo
            {
                IsBrandVisible = brandIsVisible,
                BrandImageResource = brandName != "NoImage" && BrandImagesUrls.TryGetValue(brandName, out var brandUrl) ? brandUrl : string.Empty
            };
        }

        /// <summary>
        /// Chooses between the empty view and the list based on ResultsList, and sizes the list
        /// from FilteredSpecialistList.
        /// </summary>
        private void ShowEmptyOrResultView()
        {
            ResultCount = FilteredSpecialistList.Count;
            // Fixed row height in pixels used for ListHeight, so 3 rows give 861.
            double itemHeight = 287;
            // An empty ResultsList always shows the empty view, whatever the filtered list holds.
            if (ResultsList.Count == 0)
            {
                ShowEmptyLabel = true;
                ShowResultsForm = false;
                ListHeight = 1000; // Change to layout height
            }
            else
            {
                // When ResultsList has rows but the filtered list is empty, the visibility flags
                // and the height are left as they were.
                if (ResultCount > 0)
                {
                    ShowEmptyLabel = false;
                    ShowResultsForm = true;
                    ListHeight = ResultCount * ((int)itemHeight);
                }
            }
        }

        /// <summary>
        /// Rebuilds the shown list from the full ResultsList: CreateListToFilter runs first, then
        /// the participants, specialty, sort, practice-name and specialist-name steps, each taking
        /// the previous step's output. Sorting runs before the two name filters, so those filters
        /// receive the sorted list.
        /// </summary>
        private async Task ApplyFilters()
        {
            try
            {
                HideKeyboard();
                FilteredSpecialistList.Clear();

                // Filtering always restarts from the full search result, so successive Apply taps
                // replace earlier filters rather than stack on them.
                OriginalResultsList = ResultsList;

                var listToFilter = new List<Result>();
                listToFilter = SpecialistFinderService.CreateListToFilter(OriginalResultsList);
                listToFilter = SpecialistFinderService.FilterByOnlyAspireParticipants(listToFilter, ParticipantsOnlyCheck);
                listToFilter = SpecialistFinderService.FilterBySpecialty(listToFilter, SpecialtySelectedItem);
                listToFilter = SpecialistFinderService.SortSpecialListBy(listToFilter, SortbySelectedItem);
                listToFilter = SpecialistFinderService.FilterByPracticeName(listToFilter, PracticeName);
                listToFilter = SpecialistFinderService.FilterBySpecialistName(listToFilter, SpecialistName);

                // Closes the filter form and the favourite details panel together.
                ShowAdvancedSearchForm = false;
                ShowDetailsFavorite = ShowAdvancedSearchForm;

                // ShowFilteredResults is async void but contains no await, so it finishes before
                // ResultCount is read on the next line.
                ShowFilteredResults(listToFilter);
                ResultCount = FilteredSpecialistList.Count;

                // Map pins are redrawn from the filtered rows so the map matches the list.
                await MapService.DisplayInMap(Locations, MyMap, FilteredSpecialistList, CityStateSearch, ZipCodeSearch);

                Xamarin.Forms.MessagingCenter.Send<Object>(this, "ScrollListWhereSearch");
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
            }
        }

        /// <summary>
        /// Adds the given rows to FilteredSpecialistList and title-cases their text the way
        /// FillCollection does. Here the favourite is detected by matching practice name and
        /// address against the stored record, not by Id. Errors go to the app logger.
        /// </summary>
        private async void ShowFilteredResults(List<Result> myList)
        {
            try
            {
                var favHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
                var favHCPName = favHCP?.PracticeName ?? string.Empty;
                var favHCPAddress = favHCP?.Address ?? string.Empty;

                var ci = new System.Globalization.CultureInfo("en-US");
                var textInfo = ci.TextInfo;

                foreach (var item in myList)
                {
                    // Compares this row's name and address as they are before its own title-casing
                    // below.
                    item.Favorited = favHCP != null && favHCPName == item.PracticeName && favHCPAddress == item.Address;
                    item.PracticeName = textInfo.ToTitleCase(item.PracticeName.ToLower());
                    item.Address = textInfo.ToTitleCase(item.Address.ToLower());
                    item.City = textInfo.ToTitleCase(item.City.ToLower());
                    item.Specialists[0] = textInfo.ToTitleCase(item.Specialists[0].ToLower());                   
                    FilteredSpecialistList.Add(item);
                }

            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        private void HideKeyboard()
        {
            // Acts only on iOS, through a platform service resolved from DependencyService; other
            // platforms are left unchanged.
            if (Device.RuntimePlatform == "iOS")
            {
                DependencyService.Get<IKeyboardService>().ForceDissmiss();
            }
        }

        /// <summary>
        /// Invoked by the IsActive setter after a change. When the tab becomes active,
        /// SelectedTabEvent is published with "Specialist" for its subscribers.
        /// </summary>
        private void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);

            if (IsActive)
            {
                EventAggregator.GetEvent<SelectedTabEvent>().Publish("Specialist");
            }
        }

        /// <summary>
        /// True when a range is picked and at least one of city/state or zip is non-empty. Range "5
        /// miles" with an empty city and zip "10001" gives true; with no range it is false whatever
        /// else is filled.
        /// </summary>
        private bool CanSubmit()
        {
            return (!string.IsNullOrEmpty(_rangeSelectedItem) &&
                !(string.IsNullOrEmpty(CityStateSearch) && string.IsNullOrEmpty(ZipCodeSearch)));
        }

        private async Task FavoriteMapHCPSelection()
        {
            try
            {
                // Delegates to MapService; failures are sent to analytics.
                await MapService.FavoriteMapHCPSelection();
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        private async Task MapHCPSelection(Result obj)
        {
            try
            {
                // Opens navigation in the external maps app to the tapped row, using its numeric
                // coordinates; failures go to analytics.
                await CrossExternalMaps.Current.NavigateTo(obj.Address, obj.Latitude, obj.Longitude);


            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// async void wrapper so the command delegate can start FavoriteHCP under RunSafe without
        /// awaiting it.
        /// </summary>
        private async void FavoriteHCPSelection(Result obj)
        {
            await RunSafe(FavoriteHCP(obj));
        }

        private void InitView()
        {
            try
            {
                // Starts the inbox badge load without awaiting it.
                InboxBadge();
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
            }
        }

        /// <summary>
        /// At construction FilteredSpecialistList is still empty, so the else branch runs and the
        /// list and filter entry point start hidden. _myFavoriteHCP is set through the field, which
        /// raises no change notification.
        /// </summary>
        private void InitialViewsConfiguration()
        {
            ParticipantsOnlyCheck = false;
            _myFavoriteHCP = false;
            ShowDetailsFavorite = false;
            ShowEmptyLabel = false;

            if (FilteredSpecialistList.Count > 0)
            {
                ShowAdvancedSearch = true;
                ShowResultsForm = true;
            }
            else
            {
                ShowAdvancedSearch = false;
                ShowResultsForm = false;
            }
        }

        private async Task InboxBadge()
        {
            await LoadInboxBadge();
        }

        /// <summary>
        /// Passes the push manager's app code and hardware id, plus the stored LastInboxMessage key
        /// value, to the push service. It then fetches the inbox and shows the service's badge
        /// count. Runs each time the page appears.
        /// </summary>
        private async Task LoadInboxBadge()
        {
            //Load inbox badge count
            var lastInboxMessage = await TalroNorSQLite.SelectFrom.GetKey("LastInboxMessage");
            PushwooshService.GetPushwooshParameters(PushManager.Instance.AppCode, PushManager.Instance.HardwareId, null, null, lastInboxMessage);
            await PushwooshService.GetInbox();
            InboxBadgeNumber = PushwooshService.inboxBadgeCount();
        }

        /// <summary>
        /// Toggles the tapped practice as favourite. If a favourite is stored and the displayed
        /// favourite's address (HCPAddress, set by DisplayFavorite) equals the tapped row's
        /// address, the favourite is removed. If a different favourite is stored, it is replaced;
        /// otherwise the tapped row is saved. After a save, CheckIfFavoriteExist reloads the HCP*
        /// properties from the store.
        /// </summary>
        private async Task FavoriteHCP(Result obj)
        {
            Result HCPSelected = obj;
            var favHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();

            
            // The analytics event name is built from the practice name: "Main Street Clinic" gives
            // "main_street_clinic_favorite_specialist".
            _appLoggerService.AddEvent(obj.PracticeName.ToLower().Replace(" ", "_") + "_favorite_specialist", new KeyValuePair<string, string>("pax_Id", _myProfileService.PaxId));

            if (favHCP != null && HCPAddress == HCPSelected.Address)
            {
                await RemoveHCP();
                ShowFavorite = false;
            }
            else if (favHCP != null)
            {
                // RemoveHCP clears the old icon and record first. SaveHCP then finds no stored
                // favourite, so it passes empty old values to ReloadWithFavorite.
                await RemoveHCP();
                await SaveHCP(HCPSelected);
                ShowFavorite = true;

                await CheckIfFavoriteExist();
            }
            else
            {
                await SaveHCP(HCPSelected);
                ShowFavorite = true;

                await CheckIfFavoriteExist();
            }
        }

        /// <summary>
        /// Captures the current stored favourite's name and address, writes the new record, and
        /// notifies other pages with FavoriteSpecialistUpdated. It then updates the icons in the
        /// shown rows, logs the click and fires the preferred-specialist milestone. A failure goes
        /// to analytics and skips the remaining steps.
        /// </summary>
        private async Task SaveHCP(Result hCPSelected)
        {
            try
            {
                var favHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
                // Empty strings are used when nothing was stored, so the old-favourite branch in
                // UpdateResultListWithFavoritedSpecialist matches no row with a non-empty name.
                string oldFavoriteHcp = favHCP != null ? favHCP.PracticeName : "";
                string oldFavoriteHcpAddress = favHCP != null ? favHCP.Address : "";

                //Insert in db
                await TalroNorSQLite.Insert.SaveFavoriteHCP(ConvertToFavoriteHCPObject(hCPSelected));
                _myProfileService.MyHCPPracticeName = favHCP?.PracticeName?.Length > 0 ? favHCP.PracticeName.ToTitleCase() : TextResources.PracticeLocation;

                // Broadcast without arguments so any MessagingCenter subscriber can reload the
                // favourite.
                MessagingCenter.Send(this, "FavoriteSpecialistUpdated");
                await ReloadWithFavorite(FilteredSpecialistList, hCPSelected, oldFavoriteHcp, oldFavoriteHcpAddress);
                _appLoggerService.AddEvent(CustomEvents.Button_Click, CustomParameters.Click, "Specialists - Save favorite HCP");

                await _customerMilestoneService?.InvokeSpecialistPreferredMilestone();
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// Flattens a Result into the SQLite FavoriteHCP row. Booleans and numbers are stored as
        /// their ToString text (true as "True", 12.5 as "12.5" in the current culture), null
        /// optional strings as empty, and the logo and specialist lists are copied into new lists.
        /// Any exception is printed and null is returned.
        /// </summary>
        private FavoriteHCP ConvertToFavoriteHCPObject(Result hcpInfo)
        {
            try
            {
                List<TalroNor.SQLite.Tables.BrandLogo> brandLogos = new List<TalroNor.SQLite.Tables.BrandLogo>();
                if (hcpInfo?.BrandLogos != null)
                {
                    foreach (var brandLogo in hcpInfo.BrandLogos)
                    {
                        brandLogos.Add(new TalroNor.SQLite.Tables.BrandLogo() { IsBrandVisible = brandLogo.IsBrandVisible.ToString(), BrandImageResource = brandLogo.BrandImageResource });
                    }                    
                }

                List<string> newSpecialistsList = new List<string>();
                // Specialists are copied element by element so the stored row does not share the
                // Result's list.
                if (hcpInfo?.Specialists?.Count > 0)
                {
                    foreach (var item in hcpInfo.Specialists)
                    {
                        newSpecialistsList.Add(item);
                    }
                }

                return new FavoriteHCP
                {
                    Address = hcpInfo.Address,
                    AddressOptional = hcpInfo.AddressOptional != null ? hcpInfo.AddressOptional : string.Empty,
                    Aspire = hcpInfo.Aspire.ToString(),
                    GAIN = hcpInfo.GAIN.ToString(),
                    IsEmailAvailable = hcpInfo.IsEmailAvailable.ToString(),
                    IsWebAvailable = hcpInfo.IsWebAvailable.ToString(),
                    BrandLogos = brandLogos,
                    City = hcpInfo.City,
                    Contour = hcpInfo.Contour.ToString(),
                    ContourDollars = hcpInfo.ContourDollars.ToString(),
                    Defyne = hcpInfo.Defyne.ToString(),
                    DefyneDollars = hcpInfo.DefyneDollars.ToString(),
                    Distance = hcpInfo.Distance.ToString(),
                    Dysport = hcpInfo.Dysport.ToString(),
                    DysportDollars = hcpInfo.DysportDollars.ToString(),
                    Email = hcpInfo.Email,
                    Favorited = hcpInfo.Favorited.ToString(),
                    FirstName = hcpInfo.FirstName != null ? hcpInfo.FirstName.ToString() : string.Empty,
                    Id = hcpInfo.Id,
                    IsMultiple = hcpInfo.IsMultiple.ToString(),
                    IsSingle = hcpInfo.IsSingle.ToString(),
                    Kysse = hcpInfo.Kysse.ToString(),
                    KysseDollars = hcpInfo.KysseDollars.ToString(),
                    LastName = hcpInfo.LastName != null ? hcpInfo.LastName.ToString() : string.Empty,
                    Latitude = hcpInfo.Latitude.ToString(),
                    Longitude = hcpInfo.Longitude.ToString(),
                    Lyft = hcpInfo.Lyft.ToString(),
                    Multi = hcpInfo.Multi.ToString(),
                    Phone = hcpInfo.Phone,
                    PracticeName = hcpInfo.PracticeName,
                    PracticeURL = hcpInfo.PracticeURL,
                    ProductsOfferedVisible = hcpInfo.ProductsOfferedVisible.ToString(),
                    Refyne = hcpInfo.Refyne.ToString(),
                    RefyneDollars = hcpInfo.RefyneDollars.ToString(),
                    RestLyftDollars = hcpInfo.RestLyftDollars.ToString(),
                    RestSilkL10mlDollars = hcpInfo.RestSilkL10mlDollars.ToString(),
                    RestyLane = hcpInfo.RestyLane.ToString(),
                    RestyLaneDollars = hcpInfo.RestyLaneDollars.ToString(),
                    Sculptraaes = hcpInfo.Sculptraaes.ToString(),
                    SculptraaesDollars = hcpInfo.SculptraaesDollars.ToString(),
                    ShowMultiple = hcpInfo.ShowMultiple.ToString(),
                    Silk = hcpInfo.Silk.ToString(),
                    Specialists = newSpecialistsList,
                    SpecialistsHeight = hcpInfo.SpecialistsHeight,
                    Specialty = hcpInfo.Specialty,
                    SpecialtyDescription = hcpInfo.SpecialtyDescription != null ? hcpInfo.SpecialtyDescription.ToString(): string.Empty,
                    SpecialtyGroup = hcpInfo.SpecialtyGroup != null ? hcpInfo.SpecialtyGroup.ToString() : string.Empty,
                    State = hcpInfo.State,
                    TotalDollars = hcpInfo.TotalDollars.ToString(),
                    Zip = hcpInfo.Zip
                };
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Out target for the Boolean.TryParse calls in ConvertToResultObject.
        /// </summary>
        private bool result;
        private Result ConvertToResultObject(FavoriteHCP hcpInfo)
        {
            List<ZalteRio.Models.FindYourSpecialist.BrandLogo> brandLogos = new List<ZalteRio.Models.FindYourSpecialist.BrandLogo>();
            foreach (var item in hcpInfo.BrandLogos)
            {
                brandLogos.Add(new ZalteRio.Models.FindYourSpecialist.BrandLogo() { IsBrandVisible = Boolean.TryParse(item.IsBrandVisible, out result), BrandImageResource = item.BrandImageResource });
            }

            return new Result
            {
                Address = hcpInfo.Address,
                AddressOptional = hcpInfo.AddressOptional,
                Aspire = Boolean.TryParse(hcpInfo.Aspire, out result),
                GAIN = Boolean.TryParse(hcpInfo.GAIN, out result),
                IsEmailAvailable = Boolean.TryParse(hcpInfo.IsEmailAvailable, out result),
                IsWebAvailable = Boolean.TryParse(hcpInfo.IsWebAvailable, out result),
                BrandLogos = brandLogos,
                City = hcpInfo.City,
                Contour = Boolean.TryParse(hcpInfo.Contour, out result),
                ContourDollars = Convert.ToDouble(hcpInfo.ContourDollars),
                Defyne = Boolean.TryParse(hcpInfo.Defyne, out result),
                DefyneDollars = Convert.ToDouble(hcpInfo.DefyneDollars),
                Distance = Convert.ToDouble(hcpInfo.Distance),
                Dysport = Boolean.TryParse(hcpInfo.Dysport, out result),
                DysportDollars = Convert.ToDouble(hcpInfo.DysportDollars),
                Email = hcpInfo.Email,
                Favorited = Boolean.TryParse(hcpInfo.Favorited, out result),
                FirstName = hcpInfo.FirstName,
                Id = hcpInfo.Id,
                IsMultiple = Boolean.TryParse(hcpInfo.IsMultiple, out result),
                IsSingle = Boolean.TryParse(hcpInfo.IsSingle, out result),
                Kysse = Boolean.TryParse(hcpInfo.Kysse, out result),
                KysseDollars = Convert.ToDouble(hcpInfo.KysseDollars),
                LastName = hcpInfo.LastName,
                Latitude = Convert.ToDouble(hcpInfo.Latitude),
                Longitude = Convert.ToDouble(hcpInfo.Longitude),
                Lyft = Boolean.TryParse(hcpInfo.Lyft, out result),
                Multi = Boolean.TryParse(hcpInfo.Multi, out result),
                Phone = hcpInfo.Phone,
                PracticeName = hcpInfo.PracticeName,
                PracticeURL = hcpInfo.PracticeURL,
                ProductsOfferedVisible = Boolean.TryParse(hcpInfo.ProductsOfferedVisible, out result),
                Refyne = Boolean.TryParse(hcpInfo.Refyne, out result),
                RefyneDollars = Convert.ToDouble(hcpInfo.RefyneDollars),
                RestLyftDollars = Convert.ToDouble(hcpInfo.RestLyftDollars),
                RestSilkL10mlDollars = Convert.ToDouble(hcpInfo.RestSilkL10mlDollars),
                RestyLane = Boolean.TryParse(hcpInfo.RestyLane, out result),
                RestyLaneDollars = Convert.ToDouble(hcpInfo.RestyLaneDollars),
                Sculptraaes = Boolean.TryParse(hcpInfo.Sculptraaes, out result),
                SculptraaesDollars = Convert.ToDouble(hcpInfo.SculptraaesDollars),
                ShowMultiple = Boolean.TryParse(hcpInfo.ShowMultiple, out result),
                Silk = Boolean.TryParse(hcpInfo.Silk, out result),
                Specialists = hcpInfo.Specialists,
                SpecialistsHeight = hcpInfo.SpecialistsHeight,
                Specialty = hcpInfo.Specialty,
                SpecialtyDescription = hcpInfo.SpecialtyDescription,
                SpecialtyGroup = hcpInfo.SpecialtyGroup,
                State = hcpInfo.State,
                TotalDollars = Convert.ToDouble(hcpInfo.TotalDollars),
                Zip = hcpInfo.Zip
            };
        }

        /// <summary>
        /// Skips the icon update when no rows are shown. Otherwise it hands the old and new
        /// favourite to UpdateResultListWithFavoritedSpecialist.
        /// </summary>
        private async Task ReloadWithFavorite(ObservableCollection<Result> filteredSpecialistList, Result newFavoriteHcp, string oldFavoriteHcp, string oldFavoriteHcpAddress)
        {
            var collection = filteredSpecialistList;
            if (collection.Count > 0)
            {
                //Check and update result list to show Favorited value on HMI
                await UpdateResultListWithFavoritedSpecialist(collection, newFavoriteHcp, oldFavoriteHcp, oldFavoriteHcpAddress);
            }
        }

        /// <summary>
        /// This method is executed whenever a new favorite is set up or an existing favorite is removed
        /// Its aim is to update from all already searched specialist lists the Favorite field so that HMI
        /// shows and additional icon denoting the specialist to be the user's selected favorite.
        /// </summary>
        /// <param name="listOfSpecialists">The specialist list to be updated</param>
        /// <param name="newFavoriteSpecialist">The specialist that has been set up as favorite</param>
        /// <param name="oldFavoriteHcp">The old favorite specialist practice name</param>
        /// <param name="oldFavoriteHcpAddress">The old favorite specialist practice address</param>
        /// <returns></returns>
        private async Task UpdateResultListWithFavoritedSpecialist(ObservableCollection<Result> listOfSpecialists, Result newFavoriteSpecialist = null,string oldFavoriteHcp = null, string oldFavoriteHcpAddress = null)
        {
            try
            {
                //Iterate the specialist list to be updated
                foreach (var specialist in listOfSpecialists.ToList())
                {
                    //if the old favorite is Not empty (meaning that there has been one before setting up a new one)
                    if (oldFavoriteHcp != null)
                    {
                        //if the old favorite name and address matches the one sotred in the specialist list,
                        //remove the favorite icon from the specialist list
                        if (oldFavoriteHcp == specialist.PracticeName && oldFavoriteHcpAddress == specialist.Address)
                        {
                            // The index is looked up in listOfSpecialists but the swap happens in
                            // FilteredSpecialistList. The two coincide because both callers here
                            // pass FilteredSpecialistList.
                            var index = listOfSpecialists.IndexOf(specialist);
                            var itemToChange = listOfSpecialists[index];
                            var replacementItem = listOfSpecialists.ElementAt(index);

                            // The copy carries only the listed fields, recomputes the email and
                            // web flags from the row, and sets Favorited to false.
                            Result newItem = new Result
                            {
                                Favorited = false,
                                Id = itemToChange.Id,
                                PracticeName = itemToChange.PracticeName,
                                Phone = itemToChange.Phone,
                                Specialists = itemToChange.Specialists,
                                Address = itemToChange.Address,
                                City = itemToChange.City,
                                State = itemToChange.State,
                                Latitude = itemToChange.Latitude,
                                Longitude = itemToChange.Longitude,
                                Distance = itemToChange.Distance,
                                Aspire = itemToChange.Aspire,
                                IsEmailAvailable = specialist.Email != string.Empty ? true : false,
                                IsWebAvailable = specialist.PracticeURL != string.Empty ? true : false,
                                BrandLogos = itemToChange.BrandLogos,
                                IsMultiple = itemToChange.IsMultiple,
                                Email = itemToChange.Email,
                                PracticeURL = itemToChange.PracticeURL,
                                SpecialistsHeight = itemToChange.SpecialistsHeight,
                                IsSingle = itemToChange.IsSingle,
                                ProductsOfferedVisible = itemToChange.ProductsOfferedVisible,
                                ShowMultiple = itemToChange.ShowMultiple
                            };
                            FilteredSpecialistList.ReportItemChange(replacementItem, newItem, index);
                        }
                    }
                    //Then if the new favorite Not null
                    if (newFavoriteSpecialist != null)
                    {
                        //if the new favorite name and address matches the one sotred in the specialist list,
                        //show the favorite icon on the specialist list
                        if (newFavoriteSpecialist.PracticeName == specialist.PracticeName && newFavoriteSpecialist.Address == specialist.Address)
                        {
                            // Same swap as above, with Favorited set to true.
                            var index = listOfSpecialists.IndexOf(specialist);
                            var itemToChange = listOfSpecialists[index];
                            var replacementItem = listOfSpecialists[index];

                            Result newItem = new Result
                            {
                                Favorited = true,
                                Id = itemToChange.Id,
                                PracticeName = itemToChange.PracticeName,
                                Phone = itemToChange.Phone,
                                Specialists = itemToChange.Specialists,
                                Address = itemToChange.Address,
                                City = itemToChange.City,
                                State = itemToChange.State,
                                Latitude = itemToChange.Latitude,
                                Longitude = itemToChange.Longitude,
                                Distance = itemToChange.Distance,
                                Aspire = itemToChange.Aspire,
                                IsEmailAvailable = specialist.Email != string.Empty ? true : false,
                                IsWebAvailable = specialist.PracticeURL != string.Empty ? true : false,
                                BrandLogos = itemToChange.BrandLogos,
                                IsMultiple = itemToChange.IsMultiple,
                                Email = itemToChange.Email,
                                PracticeURL = itemToChange.PracticeURL,
                                SpecialistsHeight = itemToChange.SpecialistsHeight,
                                IsSingle = itemToChange.IsSingle,
                                ProductsOfferedVisible = itemToChange.ProductsOfferedVisible,
                                ShowMultiple = itemToChange.ShowMultiple
                            };
                            FilteredSpecialistList.ReportItemChange(replacementItem, newItem, index);
                            // Sends the new row with ScrollToItem so the page can bring it into
                            // view.
                            MessagingCenter.Send<Object>(newItem, "ScrollToItem");
                        }
                    }
                }
                // FilteredSpecialistList and ResultsList are plain auto properties, so change
                // notifications are raised by hand. ResultsList is replaced with a copy of itself
                // so bindings see a new instance.
                RaisePropertyChanged("FilteredSpecialistList");
                //Refresh the view
                ResultsList = new ObservableCollection<Result>(ResultsList);
                RaisePropertyChanged("ResultsList");
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; rows already swapped stay swapped.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Refreshes the stored favourite from the finder service before reading it, then, once a
        /// stored favourite exists, removes the per-field "HCP_" keys so CheckIfFavoriteExist no
        /// longer sees them.
        /// </summary>
        private async Task DisplayFavorite()
        {
            // CreateNewFavorite returns at once when the FavHCPUpdated key is set, so the refresh
            // search runs only while that key is empty.
            await CreateNewFavorite();
            FavoriteHCP favHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
            // Nothing is displayed without a stored record, even when CheckIfFavoriteExist was
            // triggered by the HCP_Favorited key.
            if (favHCP == null)
            {
                return;
            }
            await DeleteOldKeys();

            // An empty name falls back to the PracticeLocation text resource in the profile
            // service.
            _myProfileService.MyHCPPracticeName = favHCP?.PracticeName?.Length > 0 ? favHCP.PracticeName.ToTitleCase() : TextResources.PracticeLocation;
            HCPPracticeName = favHCP?.PracticeName;
            // City and state are joined with one space, for example "Austin TX".
            HCPAdditionalAddress = string.Format("{0} {1}", favHCP?.City, favHCP.State);
            HCPAddress = favHCP?.Address;
            HCPCity = favHCP?.City;
            HCPState = favHCP?.State;
            // Distance text such as "3.46" rounds to "3.5"; a null distance converts to 0 and
            // shows "0".
            HCPDistance = Math.Round(Convert.ToDouble(favHCP?.Distance), 1).ToString();
            HCPPhone = favHCP?.Phone;
            HCPSpecialistName = favHCP?.FirstName + " " + favHCP?.LastName;
            // Boolean.Parse needs "True" or "False", which is the text ConvertToFavoriteHCPObject
            // writes.
            HCPAspire = Boolean.Parse(favHCP?.Aspire);
            HCPPracticeURL = favHCP?.PracticeURL;
            HCPEmail = favHCP?.Email;
            HCPWebAvailable = !string.IsNullOrEmpty(favHCP?.PracticeURL);
            HCPEmailAvailable = !string.IsNullOrEmpty(favHCP?.Email);

            ShowFavorite = true;
        }

        private async Task CreateNewFavorite()
        {
            // A non-empty FavHCPUpdated key means the refresh below has already run once.
            var favHCPUpdated = await TalroNorSQLite.SelectFrom.GetKey("FavHCPUpdated");

            if (!string.IsNullOrEmpty(favHCPUpdated))
            {
                return;
            }

            await FindHCPNewData();
        }

        /// <summary>
        /// Index into the radius list in FindHCPNewData. As a field it keeps its value between
        /// calls, so a later run starts from the radius where the last one stopped.
        /// </summary>
        int findHcpTries = 0;
        /// <summary>
        /// Looks up the favourite kept under the HCP_ keys by searching around its stored city and
        /// coordinates and matching the stored Id, widening the radius on each miss. Radii are
        /// tried in the order 1, 5, 10, 25, 50, 100, 150 through recursion, so starting from index
        /// 0 at most seven searches run. A practice 30 miles away is found on the fifth search, at
        /// 50.
        /// </summary>
        private async Task FindHCPNewData()
        {
            string[] arrayRange = { "1", "5", "10", "25", "50", "100", "150" };

            
            var oldFavHcpID = await TalroNorSQLite.SelectFrom.GetKey("HCP_Id");
            var oldFavHcpCity = await TalroNorSQLite.SelectFrom.GetKey("HCP_City");
            var oldFavHcpPracticeName = await TalroNorSQLite.SelectFrom.GetKey("HCP_PracticeName");
            var latitude = await TalroNorSQLite.SelectFrom.GetKey("HCP_Latitude");
            var longitude = await TalroNorSQLite.SelectFrom.GetKey("HCP_Longitude");


            var result = await SpecialistFinderService.GetAllSpecialListResults(
                        oldFavHcpCity,
                        latitude.ToString(),
                        longitude.ToString(),
                        arrayRange[findHcpTries],
                        true
                        );

            if (result != null && result.TotalCount > 0)
            {
                // Matches by comparing each result's Id text with the HCP_Id key value.
                var HCPNewData = result.Results?.Where(x => x.Id.ToString() == oldFavHcpID)?.FirstOrDefault();
                if (HCPNewData == null)
                {
                    // Recurses with the next radius. When that call returns, this level carries on
                    // to the checks below, where HCPNewData is still null.
                    if (findHcpTries < arrayRange.Length - 1)
                    {
                        findHcpTries ++;                        
                        await FindHCPNewData();
                    }
                } 
                if (HCPNewData != null)
                {
                    // Builds the same nine-entry, ordered logo list as FillCollection before
                    // saving.
                    HCPNewData.BrandLogos = new List<ZalteRio.Models.FindYourSpecialist.BrandLogo>();
                    List<ZalteRio.Models.FindYourSpecialist.BrandLogo> brandsList = new List<ZalteRio.Models.FindYourSpecialist.BrandLogo>();
                    brandsList.Add(NewBrand(HCPNewData.RestyLane, HCPNewData.RestyLane ? "Restylane" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Defyne, HCPNewData.Defyne ? "Restylane Defyne" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Lyft, HCPNewData.Lyft ? "Restylane Lyft" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Refyne, HCPNewData.Refyne ? "Restylane Refyne" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Silk, HCPNewData.Silk ? "Restylane Silk" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Sculptraaes, HCPNewData.Sculptraaes ? "Sculptra" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Contour, HCPNewData.Contour ? "Restylane Contour" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Kysse, HCPNewData.Kysse ? "Restylane Kysse" : "NoImage"));
                    brandsList.Add(NewBrand(HCPNewData.Dysport, HCPNewData.Dysport ? "Dysport" : "NoImage"));
                    brandsList = brandsList.OrderBy(x => string.IsNullOrEmpty(x.BrandImageResource)).ThenBy(x => x.IsBrandVisible).ToList();
                    HCPNewData.BrandLogos = brandsList;

                    //save
                    await TalroNorSQLite.Insert.SaveFavoriteHCP(ConvertToFavoriteHCPObject(HCPNewData));

                    // The per-field keys are removed once the full record is saved.
                    await DeleteOldKeys();

                }

            }
            else if (findHcpTries < arrayRange.Length - 1)
            {
                findHcpTries ++;
                await FindHCPNewData();
            }

            // Written at every level of the recursion, found or not, so CreateNewFavorite does not
            // start this search again.
            await TalroNorSQLite.Insert.SaveKey("FavHCPUpdated", "true");
        }

        /// <summary>
        /// Removes the twelve per-field HCP_ keys. Deleting HCP_Favorited stops
        /// CheckIfFavoriteExist from treating these keys as a favourite.
        /// </summary>
        private async Task DeleteOldKeys()
        {
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Address");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Aspire");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_City");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Distance");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Favorited");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Id");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Latitude");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Longitude");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_Phone");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_PracticeName");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_SpecialistName");
            await TalroNorSQLite.DeleteFrom.DeleteKey("HCP_State");
        }

        /// <summary>
        /// Reads the stored favourite's name and address before deleting it, so
        /// UpdateResultListWithFavoritedSpecialist can find and un-mark that row. It also resets
        /// the profile's practice name to the PracticeLocation text and hides the favourite panel.
        /// Errors go to analytics.
        /// </summary>
        private async Task RemoveHCP()
        {
            try
            {
                FavoriteHCP favoriteHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
                string oldFavoriteHcp = favoriteHCP.PracticeName;
                string oldFavoriteHcpAddress = favoriteHCP.Address;
                _myProfileService.MyHCPPracticeName = TextResources.PracticeLocation;
                ShowFavorite = false;
                TalroNorSQLite.DeleteFrom.DeleteFavoriteHCP();
                await UpdateResultListWithFavoritedSpecialist(FilteredSpecialistList, null, oldFavoriteHcp, oldFavoriteHcpAddress);
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// Fills the pickers with fixed contents. Each range entry begins with a number followed by
        /// whitespace, because ShowResults sends the first token as the radius and ValidateCity
        /// selects the entry starting with "25". SortbyList[0] is the value ClearFilters restores.
        /// </summary>
        private void FillLists()
        {
            RangeList = new ObservableCollection<string>();
            RangeList.Clear();
            RangeList.Add("1 mile");
            RangeList.Add("5 miles");
            RangeList.Add("10 miles");
            RangeList.Add("25 miles");
            RangeList.Add("50 miles");
            RangeList.Add("100 miles");
            RangeList.Add("150 miles");
            RangeSelectedIndex = 0;

            SpecialtyList = new ObservableCollection<string>();
            SpecialtyList.Clear();
            SpecialtyList.Add("All Specialities");
            SpecialtyList.Add("Dermatology");
            SpecialtyList.Add("Plastic Surgeon");
            SpecialtyList.Add("Facial Plastic Surgeon");
            SpecialtyList.Add("Ophtalmology");
            SpecialtyList.Add("Other");
            SortbyList = new ObservableCollection<string>();
            SortbyList.Clear();
            SortbyList.Add("Default");
            SortbyList.Add("Distance");
            SortbyList.Add("Practice");

            // Starts the brand image load without awaiting it; the constructor continues while it
            // runs.
            LoadContentfulBrandImages();
        }

        /// <summary>
        /// Fetches the "brand" entries and maps each name to its color image URL with the https:
        /// scheme prepended. A duplicate or null name makes Dictionary.Add throw, which ends the
        /// loop; entries added before that stay.
        /// </summary>
        private async Task LoadContentfulBrandImages()
        {
            try
            {
                var brandImages = await _contentfulService?.GetEntries<BrandSections>("brand");
                
                foreach (var item in brandImages)
                {
                    BrandImagesUrls.Add(item?.Name, UrlScheme +item?.ColorImage?.File?.Url);
                }
            }
            catch (Exception exception)
            {
                AnalyticsSender.SendException(exception);
            }
        }

        /// <summary>
        /// Empties both result lists and hides every results panel. Used before each search and
        /// when a location field is emptied.
        /// </summary>
        private void HideAll()
        {
            ResultsList.Clear();
            FilteredSpecialistList.Clear();
            ShowEmptyLabel = false;
            ShowResultsForm = false;
            ShowAdvancedSearch = false;
            ShowAdvancedSearchForm = false;
        }

        private void ShowAdvancedOptions()
        {
            // Flips the filter form open or closed.
            ShowAdvancedSearchForm = !ShowAdvancedSearchForm;
        }

        private void DisplayFavoriteDetails()
        {
            // Flips the favourite details panel open or closed.
            ShowDetailsFavorite = !ShowDetailsFavorite;
        }

        /// <summary>
        /// Resets the advanced filters to their defaults; the range and location fields are not
        /// touched.
        /// </summary>
        private void ClearFilters()
        {
            SpecialtySelectedIndex = -1;
            SortbySelectedItem = SortbyList[0];
            PracticeName = "";
            SpecialistName = "";
            ParticipantsOnlyCheck = false;
        }

        /// <summary>
        /// Keeps only one of the City,State and Zip Code search fields filled and updates the Range dropdown
        /// This method is called everytime the user switches between City,State and Zip Code fields in the search HMI
        /// </summary>
        /// <param name="actionType">The type of the event reporting from HMI</param>
        private void ValidateCity(string actionType)
        {
            //If any of the two inputs is empty, hide the specialist list and map views
            if (string.IsNullOrEmpty(CityStateSearch) || string.IsNullOrEmpty(ZipCodeSearch))
            {
                // When at most one field has text there is nothing to reconcile, but the previous
                // results are hidden.
                HideAll();
            }
            else
            {
                //Else Clear the available City,State or Zip so that only one is filled
                CityStateSearch = actionType.Contains("ZipCode") ? string.Empty : CityStateSearch;
                // actionType names the field that raised the event. An action containing "ZipCode"
                // empties the city/state text and keeps the zip, and "CityState" does the reverse.
                ZipCodeSearch = actionType.Contains("CityState") ? string.Empty : ZipCodeSearch;
            }

            //Update the Range dropdown
            if (string.IsNullOrEmpty(CityStateSearch) && string.IsNullOrEmpty(ZipCodeSearch))
            {
                // -1 clears the range picker when both location fields are empty, which also keeps
                // CanSubmit false.
                RangeSelectedIndex = -1;
            }
            else
            {
                // With a location entered, the radius defaults to the entry starting with "25",
                // which is "25 miles".
                RangeSelectedItem = RangeList.FirstOrDefault(i => i.StartsWith("25"));
            }
        }

        /// <summary>
        /// Loads the stored favourite each time the page is navigated to, then records the
        /// navigation for logging on a thread-pool thread. The method is async void, so callers do
        /// not wait for either step.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                await CheckIfFavoriteExist();
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
            }

            await System.Threading.Tasks.Task.Run(() => _appLoggerService.AddNavigationEntry(Common.Enums.Screens.SpecialistFinder));
        }

        /// <summary>
        /// Shows the favourite when a stored record exists or the HCP_Favorited key has text.
        /// DisplayFavorite is started without awaiting, so this returns before the HCP* properties
        /// are filled.
        /// </summary>
        private async Task CheckIfFavoriteExist()
        {
            FavoriteHCP favHCP = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
            string favHCPUpdated = await TalroNorSQLite.SelectFrom.GetKey("HCP_Favorited");

            if (favHCP != null || favHCPUpdated.Length > 0)
            {
                DisplayFavorite();
            }
        }

        /// <summary>
        /// Refreshes the inbox badge each time the page appears.
        /// </summary>
        public async void OnAppearing()
        {
            await LoadInboxBadge();
        }
        public void OnDisappearing()
        {
        }

        /// <summary>
        /// Full reset: hides the results, clears the filters and deselects the range.
        /// </summary>
        private void ClearView()
        {
            HideAll();
            ClearFilters();
            RangeSelectedIndex = -1;
        }
    }
}
