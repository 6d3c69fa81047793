/*
 * Collects the first self-enrollment page: first name, last name, birthday and gender, plus a
 * referral code passed in on navigation. Construction builds the commands, then creates the
 * validatable fields, fills them from secure storage when a known social provider is stored, and
 * attaches validation rules. When the view reads FirstName, LastName or Birthday, the getter
 * copies that field's state into an Observed* property. SubmitCommand watches those Observed*
 * properties, so CanSubmit is checked again when they change. A valid submit sends the collected
 * values as navigation parameters to /RegisterStep2, whose view model reads the same keys.
 */
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces;
using TalroNor.Validations;
using TalroNor.ViewModels.Interfaces;
using TalroNor.Common.Enums;
using TalroNor.Resources;
using TalroNor.Views;
using TalroNor.Views.Popups;
using TalroNor.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using TalroNor.Common.Services.Utils;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace TalroNor.ViewModels.SelfEnrollment
{
    public class RegisterStep1ViewModel : ViewModelBase, IHeadeablePageViewModel
    {
        private readonly IAppNavigationService _appNavigationService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly ISecureStorageService _secureStorageService;

        private ValidatableObject<string> _firstName;
        private ValidatableObject<string> _lastName;
        private ValidatableObject<DateTime> _birthday;
        /// <summary>
        /// Upper bound for the birthday picker, set to today once in InitView and not changed
        /// afterwards.
        /// </summary>
        private DateTime _maxDate;
        private GenderEnum _selectedGender;
        /// <summary>
        /// Referral code from the incoming navigation; it can stay null, and Submit turns null into
        /// an empty string.
        /// </summary>
        private string _refCode;
        /// <summary>
        /// Starts as a dashed placeholder and switches to the real month/day/year pattern once a
        /// plausible birthday year is picked.
        /// </summary>
        private string _currentDateFormat;

        #region Observed Properties for Command Can Execute Conditions
        /// <summary>
        /// These copy the state of the validatable fields so that SubmitCommand, through
        /// ObservesProperty, checks CanSubmit again whenever one of them changes.
        /// </summary>
        private string _observedFirstName;
        private string _observedLastName;
        private bool _observedBirthday;
        private bool _hasAcceptedTermsAndConditions;
        #endregion

        #region Commands
        public DelegateCommand SubmitCommand { get; private set; }
        public DelegateCommand TermsAndConditionsCommand { get; private set; }
        public DelegateCommand<GenderEnum?> GenderSelectedCommand { get; private set; }
        public DelegateCommand<GenderEnum?> GenderUnselectedCommand { get; private set; }
        #endregion

        #region Observed Properties for Command Can Execute Conditions Bindings

        public string ObservedFirstName
        {
            get => _observedFirstName;
            set
            {
                SetProperty(ref _observedFirstName, value);
            }
        }

        public string ObservedLastName
        {
            get => _observedLastName;
            set
            {
                SetProperty(ref _observedLastName, value);
            }
        }

        public bool ObservedBirthday
        {
            get => _observedBirthday;
            set
            {
                SetProperty(ref _observedBirthday, value);
            }
        }

        public bool HasAcceptedTermsAndConditions
        {
            get => _hasAcceptedTermsAndConditions;
            set
            {
                SetProperty(ref _hasAcceptedTermsAndConditions, value);
            }
        }

        public string MyHCPPracticeName => string.Empty;

        #endregion

        #region View Properties

        /// <summary>
        /// The getter also sets ObservedFirstName; when the value differs, SetProperty raises a
        /// change that SubmitCommand observes, so CanSubmit runs again. The getter needs _firstName
        /// to be non-null, and InitView creates it before the constructor returns.
        /// </summary>
        public ValidatableObject<string> FirstName
        {
            get
            {
                ObservedFirstName = _firstName.Value;
                return _firstName;
            }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        public ValidatableObject<string> LastName
        {
            get
            {
                ObservedLastName = _lastName.Value;
                return _lastName;
            }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }

        /// <summary>
        /// Unlike the name getters, this copies the IsValid flag rather than the value, so the
        /// command follows the date's validity.
        /// </summary>
        public ValidatableObject<DateTime> Birthday
        {
            get
            {
                ObservedBirthday = _birthday.IsValid;
                return _birthday;
            }
            set
            {
                SetProperty(ref _birthday, value);
            }
        }

        public DateTime MaxDate
        {
            get => _maxDate;
            set => SetProperty(ref _maxDate, value);
        }

        public GenderEnum SelectedGender
        {
            get => _selectedGender;
            set
            {
                SetProperty(ref _selectedGender, value);
            }
        }

        public string CurrentDateFormat
        {
            get => _currentDateFormat;
            set => SetProperty(ref _currentDateFormat, value);
        }

        #endregion

        /// <summary>
        /// InitCommands runs before InitView. InitView is not awaited, so only its synchronous
        /// part, creating the fields, is done when the constructor returns; the storage fill and
        /// the rule setup finish later.
        /// </summary>
        public RegisterStep1ViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IAppNavigationService appNavigationService,
            ISecureStorageService secureStorageService,
            IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _appNavigationService = appNavigationService;
            _secureStorageService = secureStorageService;
            _appLoggerService = appLoggerService;

            InitCommands();
            InitView();
        }

        /// <summary>
        /// On a return from the modal terms page, modalClosing is set and the method stops early,
        /// leaving the stored referral code and the logging untouched. Otherwise a missing refCode
        /// leaves refCode null.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            if (parameters.TryGetValue("modalClosing", out bool modalClosing) && modalClosing)
            {
                //this is called when the terms and conditions are closed
                return; 
            }
            
            parameters.TryGetValue("refCode", out string refCode);
            _refCode = refCode;

            // Writes the navigation log entry for registration page 1 on a background task.
            await Task.Run(
                () => _appLoggerService.AddNavigationEntry(
                    Screens.RegistrationPage, 
                            new[] {"1"}));
        }


        /// <summary>
        /// All fields are created before the first await, so the properties can be used as soon as
        /// the constructor returns. Values from social storage are set before AddValidations runs,
        /// so the rules are added to fields that are already filled.
        /// </summary>
        private async Task InitView()
        {
            _currentDateFormat = "-- / -- / ----";
            _firstName = new ValidatableObject<string>("");
            _lastName = new ValidatableObject<string>("");
            _birthday = new ValidatableObject<DateTime>(DateTime.Today);
            HasAcceptedTermsAndConditions = false;
            _maxDate = DateTime.Today;

            await LoadSocialNetworkValues();
            AddValidations();

            // The format text only changes in one direction: once the year is greater than the
            // year of Formatting.MinimumBirthdayDate, it becomes the real pattern, and nothing
            // here sets it back. A date whose year is not greater keeps the dashes.
            Birthday.ValueChanged += (s, e) =>
            {
                if (Birthday.Value.Year > Formatting.MinimumBirthdayDate.Year)
                {
                    CurrentDateFormat = "MM / dd / yyyy";
                }
            };
        }

        private void InitCommands()
        {
            // A tap works only while the base class's ViewModelBaseAllowTap is true; both commands
            // run their work through RunSafe.
            TermsAndConditionsCommand = new DelegateCommand(async () => await RunSafe(OpenTermsAndConditionsPage()))
                                        .ObservesCanExecute(() => ViewModelBaseAllowTap);
            SubmitCommand = new DelegateCommand(async () => await RunSafe(Submit()), CanSubmit)
                                        .ObservesProperty(() => ObservedFirstName)
                                        .ObservesProperty(() => ObservedLastName)
                                        .ObservesProperty(() => ObservedBirthday)
                                        .ObservesProperty(() => HasAcceptedTermsAndConditions);
        }

        #region Private Methods

        /// <summary>
        /// Fills the fields only when the stored SocialNetwork value is in the known provider list.
        /// If SMBirthday is missing or cannot be parsed, TryParse gives DateTime.MinValue, and that
        /// value is assigned to Birthday. Any storage exception is swallowed, and fields keep
        /// whatever was set before it.
        /// </summary>
        private async Task LoadSocialNetworkValues()
        {
            try
            {
                var provider = await _secureStorageService.GetAsync("SocialNetwork");
                if (ZalteRio.Commons.Strings.SocialProviders.Contains(provider))
                {
                    FirstName.Value = await _secureStorageService.GetAsync("SMFirstName");
                    LastName.Value = await _secureStorageService.GetAsync("SMLastName");
                    DateTime.TryParse(await _secureStorageService.GetAsync("SMBirthday"), out var dateString);
                    Birthday.Value = dateString;
                }
                
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Uses the default keepState of true. The keys must match what RegisterStep2ViewModel
        /// reads in OnNavigatedTo; refCode is always added, as an empty string when none arrived.
        /// </summary>
        private async Task Submit()
        {
            if (Validate())
            {
                var submissionParameters = _appNavigationService.NavigationParamenters();
                submissionParameters.Add("firstName", _firstName.Value);
                submissionParameters.Add("lastName", _lastName.Value);
                submissionParameters.Add("dob",_birthday.Value);
                submissionParameters.Add("gender",SelectedGender);
                submissionParameters.Add("refCode",_refCode ?? string.Empty);
                _appLoggerService.AddEvent(CustomEvents.ToggleControlClick, CustomParameters.Click, "Register Step 1 - Accept T&C");
                
                await _appNavigationService.NavigateTo(NavigationService, "/RegisterStep2", submissionParameters,false);
            }
        }

        private async Task OpenTermsAndConditionsPage()
        {
            // The third argument opens the terms page modally.
            await NavigationService.NavigateAsync("TermsAndConditionsPage", null, true);
        }
        #endregion

        #region Validations
        /// <summary>
        /// Each name has two rules with the same message, so the user sees one text whichever rule
        /// fails.
        /// </summary>
        private void AddValidations()
        {
            _firstName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please provide your first name" });
            _firstName.Validations.Add(new IsValidLength<string> { ValidationMessage = "Please provide your first name" });

            _lastName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please provide your last name" });
            _lastName.Validations.Add(new IsValidLength<string> { ValidationMessage = "Please provide your last name" });

            _birthday.Validations.Add(new IsBirthdayValidRule<DateTime> { ValidationMessage = "Program members must be at least 18 years old." });
        }

        #endregion

        /// <summary>
        /// Passes false for keepState, because this runs on every observed change. It returns true
        /// only when the terms flag is set and every field passes.
        /// </summary>
        private bool CanSubmit()
        {
            var isValid = Validate(false);
            return HasAcceptedTermsAndConditions
                       && isValid;
        }

        /// <summary>
        /// Birthday is checked first into a local, so its Validate always runs. The name checks
        /// short-circuit: if FirstName fails, LastName.Validate is not called. Birthday must both
        /// pass Validate and report IsValid.
        /// </summary>
        private bool Validate(bool keepState = true)
        {
            var isBirthdayValid = Birthday.Validate(keepState) && Birthday.IsValid;
            return FirstName.Validate(keepState)
                    && LastName.Validate(keepState)
                    && isBirthdayValid;
        }
    }
}
