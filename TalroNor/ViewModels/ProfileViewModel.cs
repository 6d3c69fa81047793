/*
 * Loads a member's profile through IFullProfileService into bindable fields and keeps a snapshot
 * of each section's last loaded or saved values. It enables each section's save button by
 * comparing the current values with that snapshot. LoadElements reads personal information first,
 * then the answers into one dictionary through the generic Answer accessors, then the three
 * preference switches and the biometric state. IsLoadingData is set for the whole load, so the
 * personal-information status and the biometric switch do not react to loaded values. Each save
 * sends its section's values, replaces the snapshot and clears the button. E-mail, password and
 * biometric enrolment run through popups on PopupNavigation, whose events call back into the view
 * model.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models.MyProfile;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Models;
using TalroNor.Resources;
using TalroNor.Validations;
using TalroNor.Views.Partial;
using TalroNor.Views.Popups;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// The profile page and its three sections: personal information (picture, e-mail and password
    /// popups, biometric sign-in, account deletion), the "more about me" answers and the
    /// communication preferences, all read and saved through IFullProfileService. Each section's
    /// save is enabled once its values differ from the last loaded or saved ones.
    /// </summary>
    public class ProfileViewModel : ViewModelBase
    {
        readonly IFullProfileService _fullProfileService;
        readonly IMyProfileService _myProfileService;
        readonly IBiometricsService _biometricsService;
        readonly IAuthenticationService _authenticationService;
        readonly IPopupMessageService _popupMessageService;
        readonly IAppLoggerService _appLoggerService;

        /// <summary>
        /// The answers bound by the question sections, keyed by property name, and their values as
        /// last loaded or saved.
        /// </summary>
        readonly Dictionary<string, object> _answers = new Dictionary<string, object>();
        /// <summary>
        /// Replaced by a new copy of _answers after each load and save, never edited in place, and
        /// compared with the live answers by MoreAboutMeChangedCommand. The values are strings and
        /// boxed bools, so a shallow copy is enough: a later Answer call stores a new value rather
        /// than changing the copied one.
        /// </summary>
        Dictionary<string, object> _savedAnswers = new Dictionary<string, object>();
        /// <summary>
        /// The personal information as last loaded or saved, already normalized by
        /// NewPersonalInformation. UpdatePersonalInfoStatus reads its members, so it must not be
        /// null, which is why the constructor sets it before any load.
        /// </summary>
        UserPersonalInformationDTO _savedInfo;
        /// <summary>
        /// Treatment, offers and rewards, in the order Preferences returns the switches and
        /// SaveCommunicationPreferences maps them to keys. ShowPreferences and the SequenceEqual
        /// comparison both rely on exactly three entries in that order.
        /// </summary>
        bool[] _savedPreferences = new bool[3];

        /// <summary>
        /// SelectSection sets all three together, so one is true at a time; personal information
        /// starts selected.
        /// </summary>
        bool _isPersonalInfoSelected = true, _isMoreAboutMeSelected, _isCommPrefSelected;
        bool _isPersonalInfoChanged, _moreAboutMeButtonEnabled, _isCommunicationPreferenceButtonEnabled;
        bool _switchTreatment, _switchOffers, _switchRewards;
        bool _canChangePassword, _isTouchIDAvailable, _switchBiometricsEnabled;
        string _enrollDate, _biometricType;

        public ValidatableObject<string> FirstName { get; } = new ValidatableObject<string>("");
        public ValidatableObject<string> LastName { get; } = new ValidatableObject<string>("");
        public ValidatableObject<string> Email { get; } = new ValidatableObject<string>("");
        public ValidatableObject<DateTime> BirthDate { get; } = new ValidatableObject<DateTime>(DateTime.Today);
        public ValidatableObject<string> ZipCode { get; } = new ValidatableObject<string>("");
        public ValidatableObject<string> Mobile { get; } = new ValidatableObject<string>("");

        public string EnrollDate { get => _enrollDate; set => SetProperty(ref _enrollDate, value); }
        public bool CanChangePassword { get => _canChangePassword; set => SetProperty(ref _canChangePassword, value); }
        public bool IsTouchIDAvailable { get => _isTouchIDAvailable; set => SetProperty(ref _isTouchIDAvailable, value); }
        public string BiometricType { get => _biometricType; set => SetProperty(ref _biometricType, value); }
        /// <summary>
        /// Read straight from IMyProfileService; the constructor's handler relays the service's
        /// change of the practice name as a change of this property, so bindings on this view model
        /// refresh.
        /// </summary>
        public string MyHCPPracticeName => _myProfileService.MyHCPPracticeName;

        /// <summary>
        /// Turning the switch on asks for the password and a fingerprint before biometric sign-in
        /// is saved; turning it off only clears the flag.
        /// </summary>
        public bool SwitchBiometricsEnabled
        {
            get => _switchBiometricsEnabled;
            set
            {
                // SetProperty returns false when the value is unchanged, so setting the same state
                // again starts nothing; while a load runs the change is still raised, but no
                // toggle starts.
                if (SetProperty(ref _switchBiometricsEnabled, value) && !IsLoadingData)
                    _ = RunSafe(ToggleBiometrics(value));
            }
        }

        public bool IsPersonalInfoSelected { get => _isPersonalInfoSelected; set => SetProperty(ref _isPersonalInfoSelected, value); }
        public bool IsMoreAboutMeSelected { get => _isMoreAboutMeSelected; set => SetProperty(ref _isMoreAboutMeSelected, value); }
        public bool IsCommPrefSelected { get => _isCommPrefSelected; set => SetProperty(ref _isCommPrefSelected, value); }
        public bool IsPersonalInfoChanged { get => _isPersonalInfoChanged; set => SetProperty(ref _isPersonalInfoChanged, value); }
        public bool MoreAboutMeButtonEnabled { get => _moreAboutMeButtonEnabled; set => SetProperty(ref _moreAboutMeButtonEnabled, value); }
        public bool IsCommunicationPreferenceButtonEnabled { get => _isCommunicationPreferenceButtonEnabled; set => SetProperty(ref _isCommunicationPreferenceButtonEnabled, value); }
        public bool SwitchTreatment { get => _switchTreatment; set => SetProperty(ref _switchTreatment, value); }
        public bool SwitchOffers { get => _switchOffers; set => SetProperty(ref _switchOffers, value); }
        public bool SwitchRewards { get => _switchRewards; set => SetProperty(ref _switchRewards, value); }

        #region More about me answers
        // Section 1 and the member question are "Yes"/"No" texts, section 4 is free text, the rest
        // are check boxes.
        public string PROFQ1_A1 { get => Answer<string>(); set => Answer(value); }
        /// <summary>
        /// Each property stores its value in _answers under its own name through CallerMemberName.
        /// That name is also the key LoadAnswers builds (prefix plus 1-based position) and the key
        /// SaveMoreAboutMe sends, so renaming a property changes both.
        /// </summary>
        public string PROFQ1_A2 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A3 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A4 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A5 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A6 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A7 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A8 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A9 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A10 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A11 { get => Answer<string>(); set => Answer(value); }
        public string PROFQ1_A12 { get => Answer<string>(); set => Answer(value); }
        /// <summary>
        /// Loaded on its own rather than through LoadAnswers, and sent under a different key by
        /// SaveMoreAboutMe.
        /// </summary>
        public string PROFQ1_AAlleMember { get => Answer<string>(); set => Answer(value); }
        public bool PROFQ2_A1 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A2 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A3 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A4 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A5 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A6 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A7 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A8 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A9 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A10 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A11 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A12 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ2_A13 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A1 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A2 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A3 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A4 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A5 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A6 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A7 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A8 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A9 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A10 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A11 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A12 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A13 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ3_A14 { get => Answer<bool>(); set => Answer(value); }
        public string PROFQ4_A1 { get => Answer<string>(); set => Answer(value); }
        public bool PROFQ5_A1 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A2 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A3 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A4 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A5 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A6 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A7 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A8 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A9 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A10 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A11 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A12 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A13 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A14 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A15 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A16 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A17 { get => Answer<bool>(); set => Answer(value); }
        public bool PROFQ5_A18 { get => Answer<bool>(); set => Answer(value); }
        #endregion

        public DelegateCommand TapOnPersonalInfoCommand { get; }
        public DelegateCommand TapOnMoreAboutMeCommand { get; }
        public DelegateCommand TapOnCommPrefCommand { get; }
        public DelegateCommand UploadProfilePicCommand { get; }
        public DelegateCommand ProfileDataChangedCommand { get; }
        public DelegateCommand SavePersonalInformationCommand { get; }
        public DelegateCommand ShowEmailChangeCommand { get; }
        public DelegateCommand ShowPasswordChangeCommand { get; }
        public DelegateCommand DeleteMyAccountCommand { get; }
        public DelegateCommand MoreAboutMeChangedCommand { get; }
        public DelegateCommand SaveMoreAboutMeCommand { get; }
        public DelegateCommand ComPrefChangedCommand { get; }
        public DelegateCommand SaveCommunicationsPreferencesCommand { get; }
        public DelegateCommand CancelComunicationPreferencesCommand { get; }

        public ProfileViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IFullProfileService fullProfileService, IMyProfileService myProfileService, IBiometricsService biometricsService,
            IAuthenticationService authenticationService, IPopupMessageService popupMessageService, IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _fullProfileService = fullProfileService;
            _myProfileService = myProfileService;
            _biometricsService = biometricsService;
            _authenticationService = authenticationService;
            _popupMessageService = popupMessageService;
            _appLoggerService = appLoggerService;
            Title = TextResources.Profile;
            // Only the practice name is relayed; the service's other property changes are ignored.
            _myProfileService.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IMyProfileService.MyHCPPracticeName))
                    RaisePropertyChanged(nameof(MyHCPPracticeName));
            };

            TapOnPersonalInfoCommand = new DelegateCommand(() => SelectSection(0));
            TapOnMoreAboutMeCommand = new DelegateCommand(() => SelectSection(1));
            TapOnCommPrefCommand = new DelegateCommand(() => SelectSection(2));
            // ObservesCanExecute disables the command while ViewModelBaseAllowTap is false and
            // re-checks it whenever that property raises a change.
            UploadProfilePicCommand = new DelegateCommand(async () => await RunSafe(UploadProfilePic())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // Any change of an entry runs this, loading included; the comparison with the saved
            // values decides.
            ProfileDataChangedCommand = new DelegateCommand(UpdatePersonalInfoStatus);
            // Enabled only when both conditions hold; the two ObservesProperty calls re-check it
            // whenever either property raises a change, for example after UpdatePersonalInfoStatus
            // flips IsPersonalInfoChanged.
            SavePersonalInformationCommand = new DelegateCommand(async () => await RunSafe(SavePersonalInformation()), () => IsPersonalInfoChanged && ViewModelBaseAllowTap)
                .ObservesProperty(() => IsPersonalInfoChanged).ObservesProperty(() => ViewModelBaseAllowTap);
            ShowEmailChangeCommand = new DelegateCommand(async () => await RunSafe(ShowEmailChange())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            ShowPasswordChangeCommand = new DelegateCommand(async () => await RunSafe(ShowPasswordChange())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            DeleteMyAccountCommand = new DelegateCommand(async () => await RunSafe(DeleteMyAccount())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // True as soon as any answer differs from its saved value; an answer with no saved
            // entry is compared with null. Equals compares boxed bools by value, so a check box
            // set back to its saved state turns the button off again. Example: saved PROFQ2_A3
            // false, now true, gives true; set back to false with no other change, it gives false.
            MoreAboutMeChangedCommand = new DelegateCommand(() => MoreAboutMeButtonEnabled = _answers.Any(a => !Equals(a.Value, _savedAnswers.TryGetValue(a.Key, out var saved) ? saved : null)));
            SaveMoreAboutMeCommand = new DelegateCommand(async () => await RunSafe(SaveMoreAboutMe()));
            // Example: saved {true, false, true} and switches {true, true, true} differ at the
            // second entry, so the save button is enabled; switching offers back off disables it
            // again.
            ComPrefChangedCommand = new DelegateCommand(() => IsCommunicationPreferenceButtonEnabled = !Preferences().SequenceEqual(_savedPreferences));
            SaveCommunicationsPreferencesCommand = new DelegateCommand(async () => await RunSafe(SaveCommunicationPreferences()));
            // Restores the switches from the saved array, which also clears the save button.
            CancelComunicationPreferencesCommand = new DelegateCommand(() => ShowPreferences(_savedPreferences));
            // Gives UpdatePersonalInfoStatus a baseline before any load: empty names, zip and
            // phone and today's date, matching the fields' initial values. A change handler that
            // runs early therefore finds no difference and never reads a null snapshot.
            _savedInfo = NewPersonalInformation();
        }

        public override Thickness ContentPadding => new Thickness(0);

        /// <summary>
        /// Personal information is read first: reading the date of birth loads the attributes the
        /// answers are then read from.
        /// </summary>
        protected override async Task LoadElements()
        {
            try
            {
                // Set before any field is written, so UpdatePersonalInfoStatus reports no change
                // and the biometric setter starts no toggle while values arrive.
                IsLoadingData = true;
                var s = _fullProfileService;
                ProfilePictureUrl = s.GetProfilePictureURL();
                FirstName.Value = await s.GetUserFirstName();
                LastName.Value = await s.GetUserLastName();
                Email.Value = await s.GetUserEmail();
                EnrollDate = await s.GetUserEnrollDate();
                BirthDate.Value = await s.GetUserDateOfBirth();
                ZipCode.Value = await s.GetUserZipCode();
                Mobile.Value = await s.GetUserPhoneNumber();
                // Taken after every personal field is read, so the comparison starts from the
                // loaded values.
                _savedInfo = NewPersonalInformation();

                // Getters are awaited one after another, and each one's position sets its number:
                // the first fills PROFQ1_A1, the twelfth PROFQ1_A12.
                await LoadAnswers("PROFQ1_A", s.GetSection1Answer1, s.GetSection1Answer2, s.GetSection1Answer3, s.GetSection1Answer4, s.GetSection1Answer5, s.GetSection1Answer6,
                    s.GetSection1Answer7, s.GetSection1Answer8, s.GetSection1Answer9, s.GetSection1Answer10, s.GetSection1Answer11, s.GetSection1Answer12);
                Answer(await s.GetSection1AnswerAlleMember(), nameof(PROFQ1_AAlleMember));
                await LoadAnswers("PROFQ2_A", s.GetSection2Answer1, s.GetSection2Answer2, s.GetSection2Answer3, s.GetSection2Answer4, s.GetSection2Answer5, s.GetSection2Answer6,
                    s.GetSection2Answer7, s.GetSection2Answer8, s.GetSection2Answer9, s.GetSection2Answer10, s.GetSection2Answer11, s.GetSection2Answer12, s.GetSection2Answer13);
                await LoadAnswers("PROFQ3_A", s.GetSection3Answer1, s.GetSection3Answer2, s.GetSection3Answer3, s.GetSection3Answer4, s.GetSection3Answer5, s.GetSection3Answer6,
                    s.GetSection3Answer7, s.GetSection3Answer8, s.GetSection3Answer9, s.GetSection3Answer10, s.GetSection3Answer11, s.GetSection3Answer12, s.GetSection3Answer13,
                    s.GetSection3Answer14);
                Answer(await s.GetSection4Answer1(), nameof(PROFQ4_A1));
                await LoadAnswers("PROFQ5_A", s.GetSection5Answer1, s.GetSection5Answer2, s.GetSection5Answer3, s.GetSection5Answer4, s.GetSection5Answer5, s.GetSection5Answer6,
                    s.GetSection5Answer7, s.GetSection5Answer8, s.GetSection5Answer9, s.GetSection5Answer10, s.GetSection5Answer11, s.GetSection5Answer12, s.GetSection5Answer13,
                    s.GetSection5Answer14, s.GetSection5Answer15, s.GetSection5Answer16, s.GetSection5Answer17, s.GetSection5Answer18);
                // Taken only after every section's answers are in _answers; taken earlier, the
                // answers loaded after it would count as changes.
                _savedAnswers = new Dictionary<string, object>(_answers);

                // Read in the order treatment, offers, rewards to match Preferences;
                // ShowPreferences then sets the switches and clears the save button.
                _savedPreferences = new[] { await s.GetTreatmentsPreference(), await s.GetOffersPreference(), await s.GetRewardsPreference() };
                ShowPreferences(_savedPreferences);

                // The stored value is a comma-separated list, and a missing entry is treated as
                // empty text. The password can be changed unless the list holds the
                // NoChangePassword value.
                var operations = await SecureStorage.GetAsync("operations") ?? string.Empty;
                CanChangePassword = !operations.Split(',').Contains(OperationsKeyValues.NoChangePassword);
                BiometricType = await SystemSpecifications.GetBiometricTypeText();
                // True only when a biometric type text came back; null or empty means the device
                // offers none.
                IsTouchIDAvailable = !string.IsNullOrEmpty(BiometricType);
                // Goes through ShowBiometricsSwitch rather than the property, so showing the
                // stored state never asks for a password.
                ShowBiometricsSwitch(await _biometricsService.UserHasBiometricsEnabled());
                // Added after the first load, so that loaded values show no errors.
                if (FirstName.Validations.Count == 0)
                    AddValidations();
            }
            finally
            {
                // Runs even when a read throws, so the page leaves the loading state. The status
                // is recomputed only after the flag clears, because UpdatePersonalInfoStatus
                // reports no change while it is set. The answers' button is cleared so that no
                // enabling made during the load remains.
                IsLoadingData = false;
                UpdatePersonalInfoStatus();
                MoreAboutMeButtonEnabled = false;
            }
        }

        /// <summary>
        /// Called by the date picker, whose changes do not pass through the entries' handler.
        /// </summary>
        public void UpdatePersonalInfoStatus()
        {
            var info = NewPersonalInformation();
            // Compares normalized values, so spaces around names and zip, separators in the phone
            // and the time of day of the birth date do not count. Example: saved phone 123456 and
            // entry "12-34 56" reduce to the same digits, so nothing changed. E-mail is not
            // compared; it changes only through its popup.
            IsPersonalInfoChanged = !IsLoadingData && (info.FirstName != _savedInfo.FirstName || info.LastName != _savedInfo.LastName ||
                info.ZipCode != _savedInfo.ZipCode || info.PhoneNumber != _savedInfo.PhoneNumber || info.DateOfBirth.Date != _savedInfo.DateOfBirth.Date);
        }

        /// <summary>
        /// 0 selects personal information, 1 the answers and 2 the preferences; any other number
        /// clears all three.
        /// </summary>
        void SelectSection(int section)
        {
            IsPersonalInfoSelected = section == 0;
            IsMoreAboutMeSelected = section == 1;
            IsCommPrefSelected = section == 2;
        }

        /// <summary>
        /// Builds the values as they would be saved: names and zip trimmed (null stays null), the
        /// phone reduced to its digits with null read as empty, and the date as entered.
        /// </summary>
        UserPersonalInformationDTO NewPersonalInformation() => new UserPersonalInformationDTO
        {
            FirstName = FirstName.Value?.Trim(),
            LastName = LastName.Value?.Trim(),
            // Stored numbers carry no separators.
            PhoneNumber = new string((Mobile.Value ?? string.Empty).Where(char.IsDigit).ToArray()),
            ZipCode = ZipCode.Value?.Trim(),
            DateOfBirth = BirthDate.Value
        };

        async Task UploadProfilePic()
        {
            // DisplayActionSheet returns the text of the button tapped; cancelling or dismissing
            // gives something other than the two choices, and then nothing is done.
            var source = await Application.Current.MainPage.DisplayActionSheet("How would you like to load your profile picture?", TextResources.Cancel, null, "Camera", "Gallery");
            if (source != "Camera" && source != "Gallery")
                return;

            // The event logged and the source passed to UpdateProfilePicture both follow the
            // chosen button's text.
            _appLoggerService.AddEvent(source == "Camera" ? CustomEvents.UploadProfilePictureCamera : CustomEvents.UploadProfilePictureGallery);
            await _fullProfileService.UpdateProfilePicture(source);
            // Same address, new picture: the image cache was cleared, so the image is asked again.
            RaisePropertyChanged(nameof(ProfilePictureUrl));
        }

        async Task SavePersonalInformation()
        {
            // Built as an array so every field is validated and shows its own errors; a chain of
            // && would stop at the first invalid field. E-mail is not validated here because it is
            // not part of the saved information.
            var valid = new[] { FirstName.Validate(), LastName.Validate(), BirthDate.Validate(), ZipCode.Validate(), Mobile.Validate() };
            if (valid.Contains(false))
                return;

            // Built once and used both for the request and as the new snapshot, so the snapshot
            // matches what was sent.
            var info = NewPersonalInformation();
            var error = await _fullProfileService.UpdateUserPersonalInformation(info);
            if (error == null)
            {
                // Replacing the snapshot and recomputing turns IsPersonalInfoChanged off, which
                // disables the save button through its observed property; edits made during the
                // request still count as changes against the new snapshot.
                _savedInfo = info;
                UpdatePersonalInfoStatus();
                _appLoggerService.AddEvent(CustomEvents.SavePersonalInformation);
                _appLoggerService.AddEvent(CustomEvents.Engagement, CustomParameters.Update, "Profile - Personal Information");
                // The signed-in member's name shown by the other headers.
                await _myProfileService.LoadData();
                await _popupMessageService.CustomMessage(TextResources.Success.ToUpper(), "Your personal information has been saved.",
                    TextResources.Close.ToUpper(), "TalroNor.Svgs.iconSuccess.svg");
                return;
            }

            // The server names the field it refused; anything else gets the general message.
            var field = error.field == "firstName" ? FirstName : error.field == "lastName" ? LastName : error.field == "phone" ? Mobile : error.field == "zip" ? ZipCode : null;
            // Example: an error naming "zip" marks ZipCode invalid and shows the server's message
            // under it. "DOB" needs its own branch because BirthDate is a ValidatableObject of
            // DateTime, while the conditional above can only yield the string ones.
            if (field != null)
            {
                field.IsValid = false;
                field.SetErrors(new List<string> { error.message });
            }
            else if (error.field == "DOB")
            {
                BirthDate.IsValid = false;
                BirthDate.SetErrors(new List<string> { error.message });
            }
            else
            {
                // Reached for any other field name or none; without a message the general retry
                // text is shown.
                await _popupMessageService.WarningMessage(error.message ?? TextResources.ErrorOcurredTryAgain);
            }
        }

        async Task ShowEmailChange()
        {
            var popup = new ChangeEmailView();
            // The view model closes the popup itself after a change.
            popup.OnSuccess += async (s, e) => Email.Value = await _fullProfileService.GetUserEmail();
            // Cancelling closes the popup here; success only re-reads the e-mail.
            popup.OnCancel += async (s, e) => await PopupNavigation.Instance.PopAsync();
            await PopupNavigation.Instance.PushAsync(popup);
        }

        async Task ShowPasswordChange()
        {
            var popup = new ChangePasswordContent();
            // Unlike the e-mail popup, this one is closed here on success, before the confirmation
            // message shows.
            popup.OnSuccess += async (s, e) =>
            {
                await PopupNavigation.Instance.PopAsync();
                await _popupMessageService.CustomMessage(TextResources.Success.ToUpper(), "Your password has been changed.",
                    TextResources.Close.ToUpper(), "TalroNor.Svgs.iconSuccess.svg");
            };
            popup.OnCancel += async (s, e) => await PopupNavigation.Instance.PopAsync();
            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// A deleted account is signed out as the menu's sign-out does.
        /// </summary>
        async Task DeleteMyAccount()
        {
            // DisplayAlertAsync returns true only for the Delete button, so cancelling leaves the
            // account untouched.
            if (!await PageDialogService.DisplayAlertAsync(TextResources.DeleteMyAccount, "Are you sure you want to delete your account? This cannot be undone.",
                TextResources.Delete.ToUpper(), TextResources.Cancel.ToUpper()))
                return;

            if (await _fullProfileService.DeleteMyAccount())
            {
                // The event is logged with the member's pax_Id before signing out and navigating
                // to the login page; a failed deletion keeps the member signed in and shows the
                // retry message.
                _appLoggerService.AddEvent(CustomEvents.AccountDeleted, new KeyValuePair<string, string>("pax_Id", await GetPaxId()));
                await _authenticationService.Logout();
                await NavToPath("/Login");
            }
            else
            {
                await _popupMessageService.WarningMessage(TextResources.ErrorOcurredTryAgain);
            }
        }

        async Task SaveMoreAboutMe()
        {
            // The member question is kept in its own attribute; the others under their own names.
            await _fullProfileService.UpdateUserMoreAboutMeWith(_answers.ToDictionary(a => a.Key == nameof(PROFQ1_AAlleMember) ? "Brilliant_Distinctions_Member" : a.Key, a => a.Value));
            // Reached only when the request returns without throwing; if it throws, the snapshot
            // and the enabled button stay as they were.
            _savedAnswers = new Dictionary<string, object>(_answers);
            MoreAboutMeButtonEnabled = false;
            _appLoggerService.AddEvent(CustomEvents.SaveMoreAboutMe);
            await _popupMessageService.CustomMessage(TextResources.Success.ToUpper(), "Your answers have been saved.",
                TextResources.Close.ToUpper(), "TalroNor.Svgs.iconSuccess.svg");
        }

        async Task SaveCommunicationPreferences()
        {
            // One array serves both the request and the new snapshot; Preferences returns a new
            // array each call, so later switch changes do not alter the saved one.
            var preferences = Preferences();
            // Keys follow the array order: treatment, offers, rewards.
            await _fullProfileService.UpdateCommunicationPreferences(new Dictionary<string, bool>
            {
                { "STATUS_NOTIFICATION", preferences[0] },
                { "PROGRAM_UPDATES", preferences[1] },
                { "REWARDS_AND_REMINDERS", preferences[2] }
            });
            _savedPreferences = preferences;
            IsCommunicationPreferenceButtonEnabled = false;
            _appLoggerService.AddEvent(CustomEvents.SaveCommunicationPreferences);
            await _popupMessageService.CustomMessage(TextResources.Success.ToUpper(), "Your communication preferences have been saved.",
                TextResources.Close.ToUpper(), "TalroNor.Svgs.iconSuccess.svg");
        }

        bool[] Preferences() => new[] { SwitchTreatment, SwitchOffers, SwitchRewards };

        /// <summary>
        /// Expects three entries in the order of Preferences; the button is cleared last, so the
        /// values just shown count as saved.
        /// </summary>
        void ShowPreferences(bool[] preferences)
        {
            SwitchTreatment = preferences[0];
            SwitchOffers = preferences[1];
            SwitchRewards = preferences[2];
            IsCommunicationPreferenceButtonEnabled = false;
        }

        async Task ToggleBiometrics(bool enable)
        {
            if (!enable)
            {
                // Turning off needs no confirmation.
                await _biometricsService.ToggleBiometricLogin(false);
                _appLoggerService.AddEvent(CustomEvents.BiometricsDisabled);
                return;
            }

            var popup = new PasswordConfirmationPopup();
            // Cancelling only resets the shown switch, so no toggle starts again.
            popup.OnCancel += (s, e) => ShowBiometricsSwitch(false);
            // The handler cannot await, so the task from RunSafe is discarded.
            popup.OnLoginResult += (s, e) => _ = RunSafe(PasswordConfirmed(e));
            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// A wrong password leaves the popup open with its error; the right one closes it and asks
        /// for the fingerprint.
        /// </summary>
        async Task PasswordConfirmed(PasswordConfirmationEventArgs e)
        {
            if (!e.IsSuccessful)
                return;

            // The popup closes before the biometric prompt. Credentials are saved only when the
            // prompt succeeds, using the loaded e-mail and the confirmed password; otherwise the
            // switch is shown off again.
            await PopupNavigation.Instance.PopAsync();
            if (await _biometricsService.RequestBiometrics())
            {
                await _biometricsService.SaveCredentials(Email.Value, e.Password);
                _appLoggerService.AddEvent(CustomEvents.BiometricsEnabled);
            }
            else
            {
                ShowBiometricsSwitch(false);
            }
        }

        /// <summary>
        /// Shows the state without running the toggle.
        /// </summary>
        void ShowBiometricsSwitch(bool enabled)
        {
            // Used after the load and after a cancelled or failed enrolment.
            _switchBiometricsEnabled = enabled;
            RaisePropertyChanged(nameof(SwitchBiometricsEnabled));
        }

        /// <summary>
        /// Runs once, after the first load, through the count check in LoadElements; the phone gets
        /// two rules, so an empty number and a malformed one give different messages.
        /// </summary>
        void AddValidations()
        {
            FirstName.Validations.Add(new IsValidLength<string> { ValidationMessage = TextResources.OTV_FIRSTNAME_ERROR });
            LastName.Validations.Add(new IsValidLength<string> { ValidationMessage = TextResources.OTV_LASTNAME_ERROR });
            BirthDate.Validations.Add(new IsBirthdayValidRule<DateTime> { ValidationMessage = "Program members must be at least 18 years old." });
            ZipCode.Validations.Add(new IsValidFiveDigitZipCodeRule<string> { ValidationMessage = TextResources.OTV_ZIPCODE_ERROR });
            Mobile.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = TextResources.OTV_MOBILE_ERROR });
            Mobile.Validations.Add(new IsValidMobilePhoneNumberRule<string> { ValidationMessage = TextResources.OTV_MOBILEVALID_ERROR });
        }

        /// <summary>
        /// Reads each getter in turn and stores its result under the name plus the getter's 1-based
        /// position: "PROFQ2_A" with 13 getters fills PROFQ2_A1 to PROFQ2_A13. Getters must
        /// therefore be passed in the order of their numbers.
        /// </summary>
        async Task LoadAnswers<T>(string name, params Func<Task<T>>[] answers)
        {
            for (var i = 0; i < answers.Length; i++)
                Answer(await answers[i](), name + (i + 1));
        }

        /// <summary>
        /// Returns default (null for text, false for check boxes) when the key is missing or holds
        /// a value of another type, so an unloaded check box reads as unchecked.
        /// </summary>
        T Answer<T>([CallerMemberName] string name = null) => _answers.TryGetValue(name, out var value) && value is T answer ? answer : default;

        /// <summary>
        /// Stores and raises only a changed value, so setting an equal value raises nothing. A null
        /// for a missing key is still stored and raised, since the lookup fails.
        /// </summary>
        void Answer(object value, [CallerMemberName] string name = null)
        {
            if (_answers.TryGetValue(name, out var old) && Equals(old, value))
                return;
            _answers[name] = value;
            RaisePropertyChanged(name);
        }
    }
}
