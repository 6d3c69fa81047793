/*
 * Shows a form where the signed-in member confirms or corrects profile details once, then saves
 * them and records when that happened. The constructor starts InitView, which creates empty
 * validatable fields, loads the current profile into them, adds validation rules and raises
 * OnInitialized. Reading each validatable property refreshes a matching Observed flag.
 * SubmitCommand watches most of those flags and AuthorizeSMS, so CanSubmit re-runs Validator as
 * the view reads the fields. Submit either maps server field errors back onto the inputs or stamps
 * the PROFILE_VERIFIED attribute and shows a thank-you popup. That popup and Skip both lead to
 * GoToHomePage, which logs the outcome and navigates on.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Models.MyProfile;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.Validations;
using ZalteRio.Commons;
using ZalteRio.Models.Errors;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalroNor.ViewModels.OneTimeVerification
{
    public class OneTimeVerificationViewModel : ViewModelBase, Interfaces.IHeadeablePageViewModel
    {
        /// <summary>
        /// Raised at the end of InitView, after the profile load has finished or failed and the
        /// validation rules are in place.
        /// </summary>
        public event EventHandler OnInitialized;

        private readonly IAppLoggerService _appLoggerService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly IFullProfileService _fullProfileService;
        private readonly IPopupMessageService _popupMessageService;
        public DelegateCommand SubmitCommand { get; private set; }
        public DelegateCommand SkipCommand { get; private set; }
        public DelegateCommand ToggleSMSAuthCommand { get; private set; }

        private ValidatableObject<string> _firstName;
        private ValidatableObject<string> _lastName;
        private ValidatableObject<string> _email;
        private ValidatableObject<DateTime> _birthday;
        private GenderEnum _selectedGender;
        private ValidatableObject<string> _zipCode;
        private ValidatableObject<string> _mobile;
        private DateTime _maxDate;
        private bool _authorizeSMS;
        private bool _isSubmitButtonEnabled;
        private string _submitButtonText;

        /// <summary>
        /// Copies of the values as first loaded from the profile service, written alongside the
        /// visible fields in GetProfileInfo; originalBirthday also decides whether the birthday
        /// field is rebuilt there.
        /// </summary>
        private string originalFirstName;
        private string originalLastName;
        private GenderEnum originalGender;
        private string originalEmail;
        private DateTime originalBirthday;
        private string originalZipCode;
        private string originalMobileNumber;
        private bool originalAuthorizeSMS;

        /// <summary>
        /// Each Observed flag mirrors the IsValid state of its field and is updated whenever the
        /// matching property getter runs; raising a change on it lets SubmitCommand re-query
        /// CanSubmit.
        /// </summary>
        private bool _observedFirstName;
        public bool ObservedFirstName { get { return _observedFirstName; } set { SetProperty(ref _observedFirstName, value); } }
        private bool _observedLastName;
        public bool ObservedLastName { get { return _observedLastName; } set { SetProperty(ref _observedLastName, value); } }
        private bool _observedEmail;
        public bool ObservedEmail { get { return _observedEmail; } set { SetProperty(ref _observedEmail, value); } }
        private bool _observedBirthday;
        public bool ObservedBirthday { get { return _observedBirthday; } set { SetProperty(ref _observedBirthday, value); } }
        private bool _observedGender;
        public bool ObservedGender { get { return _observedGender; } set { SetProperty(ref _observedGender, value); } }
        private bool _observedZipCode;
        public bool ObservedZipCode { get { return _observedZipCode; } set { SetProperty(ref _observedZipCode, value); } }
        private bool _observedMobile;
        public bool ObservedMobile { get { return _observedMobile; } set { SetProperty(ref _observedMobile, value); } }


        public ValidatableObject<string> FirstName
        {
            // Reading the field has a side effect: it copies the current validity into
            // ObservedFirstName, and SetProperty only raises a change when that value differs.
            get { ObservedFirstName = _firstName.IsValid; return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        public ValidatableObject<string> LastName
        {
            get { ObservedLastName = _lastName.IsValid; return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        public ValidatableObject<string> Email
        {
            get { ObservedEmail = _email.IsValid; return _email; }
            set { SetProperty(ref _email, value); }
        }
        public ValidatableObject<DateTime> Birthday
        {
            get { ObservedBirthday = _birthday.IsValid; return _birthday; }
            set { SetProperty(ref _birthday, value); }
        }
        public GenderEnum SelectedGender
        {
            get { return _selectedGender; }
            set { SetProperty(ref _selectedGender, value); }
        }
        public ValidatableObject<string> ZipCode
        {
            get { ObservedZipCode = _zipCode.IsValid; return _zipCode; }
            set { SetProperty(ref _zipCode, value); }
        }
        public ValidatableObject<string> Mobile
        {
            get { ObservedMobile = _mobile.IsValid; return _mobile; }
            set { SetProperty(ref _mobile, value); }
        }
        public DateTime MaxDate
        {
            get { return _maxDate; }
            set { SetProperty(ref _maxDate, value); }
        }
        public bool AuthorizeSMS
        {
            get { return _authorizeSMS; }
            set { SetProperty(ref _authorizeSMS, value); }
        }
        public bool IsSubmitButtonEnabled
        {
            get { return _isSubmitButtonEnabled; }
            set { SetProperty(ref _isSubmitButtonEnabled, value); }
        }
        public string SubmitButtonText
        {
            get { return _submitButtonText; }
            set { SetProperty(ref _submitButtonText, value); }
        }

        public bool IsSocialLogin { get; set; }
        /// <summary>
        /// Always empty for this page.
        /// </summary>
        public string MyHCPPracticeName => string.Empty;

        public OneTimeVerificationViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAgregatorService,
            IAppLoggerService appLoggerService,
            IFullProfileService fullProfileService,
            IAppNavigationService appNavigationService,
            IPopupMessageService popupMessageService)
            : base(navigationService, pageDialogService, eventAgregatorService)
        {
            _appLoggerService = appLoggerService;
            _fullProfileService = fullProfileService;
            _appNavigationService = appNavigationService;
            _popupMessageService = popupMessageService;
            // ObservesProperty makes the command raise CanExecuteChanged whenever any listed
            // property changes, so the button state follows field validity and the SMS toggle.
            SubmitCommand = new DelegateCommand(async () => await RunSafe(Submit()), CanSubmit)
                .ObservesProperty(() => ObservedFirstName)
                .ObservesProperty(() => ObservedLastName)
                .ObservesProperty(() => ObservedBirthday)
                .ObservesProperty(() => ObservedZipCode)
                .ObservesProperty(() => ObservedMobile)
                .ObservesProperty(() => AuthorizeSMS);

            // Skipping logs the verification event with "no" and leaves without saving anything.
            SkipCommand = new DelegateCommand(async () => await RunSafe(GoToHomePage(false)));
            // Flipping AuthorizeSMS goes through its setter, which SubmitCommand observes, so this
            // also re-checks whether Submit is allowed.
            ToggleSMSAuthCommand = new DelegateCommand(() => AuthorizeSMS = !AuthorizeSMS);

            // InitView is started here without being awaited, so the constructor returns while the
            // profile is still loading; OnInitialized signals completion.
            InitView();
        }

        /// <summary>
        /// Assigns the backing fields directly, so no change notifications fire for these defaults;
        /// the fields must exist before GetProfileInfo writes into their Value.
        /// </summary>
        private async Task InitView()
        {
            _firstName = new ValidatableObject<string>("");
            _lastName = new ValidatableObject<string>("");
            _email = new ValidatableObject<string>("");
            _birthday = new ValidatableObject<DateTime>(DateTime.Today);
            _zipCode = new ValidatableObject<string>("");
            _mobile = new ValidatableObject<string>("");
            _authorizeSMS = false;
            _maxDate = DateTime.Today;

            IsSocialLogin = false;
            // Submit and the PROFILE_VERIFIED attribute are for the signed-in member.
            PaxId = await GetPaxId();

            // A failed load or an unparsable gender from the service lands here and only shows the
            // generic error popup; the form then keeps whatever values were set before the
            // failure.
            try
            {
                await GetProfileInfo();
            }
            catch (Exception)
            {
                await ShowUnexpectedErrorAlert();
            }
            // Rules are attached after loading, so the loaded values are placed into the fields
            // before any rule is present.
            AddValidations();

            OnInitialized?.Invoke(this, EventArgs.Empty);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning from a closed modal keeps the current IsSocialLogin value instead of
            // re-reading the parameters.
            if (parameters.TryGetValue("modalClosing", out bool isModalClosing) && isModalClosing)
            {
                return;
            }

            var fromSocialLogin = (string)parameters["FROM_SOCIAL_LOGIN"];
            // Any non-empty FROM_SOCIAL_LOGIN value marks the session as a social login; missing
            // or empty text leaves it false.
            IsSocialLogin = !string.IsNullOrEmpty(fromSocialLogin);
        }

        private async Task Submit()
        {
            try
            {
                long paxId;
                // If PaxId is not a valid long, Submit does nothing and shows no message.
                if (long.TryParse(PaxId, out paxId))
                {
                    // Values are reshaped for the service: birthday is sent both as a date and as
                    // "yyyy-MM-dd", gender as its lowercase enum name, the mobile without dashes
                    // (for example "555-123-4567" becomes "5551234567"), and the SMS flag as
                    // "true" or "false".
                    var consumerVerifyDPO = new ConsumerVerifyProfileDTO()
                    {
                        Id = paxId,
                        FirstName = FirstName.Value,
                        LastName = LastName.Value,
                        EmailAddress = Email.Value,
                        DobDate = Birthday.Value,
                        DobData = Birthday.Value.ToString("yyyy-MM-dd"),
                        Gender = Enum.GetName(typeof(GenderEnum), SelectedGender).ToLower(),
                        ZipCode = ZipCode.Value,
                        MobilePhone = Mobile.Value.Replace("-", String.Empty),
                        AuthorizeSms = AuthorizeSMS.ToString().ToLower()
                    };

                    var setResponse = await _fullProfileService.SetConsumerVerifyInfo(consumerVerifyDPO);

                    // The service answers with a JSON array of field errors or a JSON object
                    // holding the saved profile; any other response shape falls through both
                    // branches and nothing is shown.
                    if (setResponse is JArray)
                    {
                        var errorList = (setResponse as JArray).ToObject<List<ErrorMessageDTO>>();
                        ValidateErrorMessages(errorList);
                    }
                    else if (setResponse is JObject)
                    {
                        var verifiedProfile = (setResponse as JObject).ToObject<ConsumerVerifyProfileDTO>();

                        // The returned Id must match the one sent before the save counts as
                        // verified; a mismatch is treated as an unexpected error.
                        if (verifiedProfile.Id == paxId)
                        {
                            var dateNowDt = DateTime.Now;
                            string dateNowStr = dateNowDt.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

                            //Save Date Attr ProfileVerified
                            var verifiedPageDTO = await _fullProfileService.SearchAttributeByName(Convert.ToInt64(PaxId), "PROFILE_VERIFIED");
                            // An existing PROFILE_VERIFIED attribute has its first item updated
                            // with the new timestamp; otherwise a new attribute is created with Id
                            // 0 for the current member.
                            if (verifiedPageDTO != null && verifiedPageDTO.ItemCount > 0)
                            {
                                await _fullProfileService.UpdateAttribute(verifiedPageDTO.Items[0], dateNowStr);
                            }
                            else
                            {
                                var verifiedAttrDTO = new ZalteRio.Models.MyProfile.AttributeDTO()
                                {
                                    Id = 0,
                                    OwnerId = Convert.ToInt64(PaxId),
                                    Type = null,
                                    Date = dateNowDt,
                                    Data = dateNowStr,
                                    Name = "PROFILE_VERIFIED"
                                };
                                await _fullProfileService.CreateAttribute(verifiedAttrDTO);
                            }

                            // Closing the thank-you popup runs GoToHomePage(true), which logs
                            // "yes" for the verification event.
                            await _popupMessageService.CustomMessage(
                                TextResources.Thanks.ToUpper() + "!",
                                TextResources.OTV_UPTODATE,
                                TextResources.Close.ToUpper(),
                                "TalroNor.Svgs.iconSuccess.svg",
                                async () => await RunSafe(GoToHomePage(true)),
                                false
                            );
                        }
                        else
                        {
                            await ShowUnexpectedErrorAlert();
                        }
                    }
                }
            }
            catch (Exception)
            {
                await ShowUnexpectedErrorAlert();
            }
        }

        private async Task ShowUnexpectedErrorAlert()
        {
            await _popupMessageService.WarningMessage(TextResources.ErrorOcurredTryAgain);
            return;
        }

        /// <summary>
        /// Each server error is matched on its field name; first name, last name, mobile and zip
        /// code are marked invalid and show the server message. The other listed fields, and any
        /// unknown name, change nothing on the form.
        /// </summary>
        private void ValidateErrorMessages(List<ErrorMessageDTO> errorList)
        {
            if (errorList != null)
            {
                foreach (var error in errorList)
                {
                    switch (error.field)
                    {
                        case "firstName":
                            FirstName.IsValid = false;
                            FirstName.SetErrors(new List<string> { error.message });
                            break;

                        case "lastName":
                            LastName.IsValid = false;
                            LastName.SetErrors(new List<string> { error.message });
                            break;

                        case "mobilePhone":
                            Mobile.IsValid = false;
                            Mobile.SetErrors(new List<string> { error.message });
                            break;

                        case "zipCode":
                            ZipCode.IsValid = false;
                            ZipCode.SetErrors(new List<string> { error.message });
                            break;

                        case "authorizeSms":
                            break;

                        case "dobData":
                            break;

                        case "dobDate":
                            break;

                        case "emailAddress":
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Logs the one_time_verification attribute as "yes" when the profile was saved and "no"
        /// when skipped, then hands navigation to the app navigation service.
        /// </summary>
        private async Task GoToHomePage(bool addAnalytics)
        {
            string oneTimeValidationResult = (addAnalytics) ? "yes" : "no";
            KeyValuePair<string, string>[] attrs = {
                new KeyValuePair<string, string>("one_time_verification", oneTimeValidationResult)
            };
            _appLoggerService.AddEvent(Common.Enums.CustomEvents.oneTimeVerificationEventLabel, attrs);

            await _appNavigationService.NavigateFromLogin(NavigationService);
        }

        private async Task GetProfileInfo()
        {
            var profileDTO = await _fullProfileService.GetConsumerVerifyInfo();

            // A first name made only of digits, such as "12345", causes the loaded profile to be
            // ignored, so the form keeps its empty defaults.
            bool isFirstNameNumeric = Regex.IsMatch(profileDTO?.FirstName ?? string.Empty, @"^\d+$");

            if (profileDTO != null && !isFirstNameNumeric)
            {
                DateTime auxDate = DateTime.Today;
                // A DobDate in a future year is not trusted; the text DobData is parsed instead.
                // For example, DobDate in 2099 with DobData "1990-05-04" gives 4 May 1990. If
                // parsing fails, TryParse leaves auxDate at DateTime.MinValue.
                if (profileDTO.DobDate.Year <= DateTime.Today.Year)
                {
                    auxDate = profileDTO.DobDate;
                }
                else if (!string.IsNullOrWhiteSpace(profileDTO.DobData))
                {
                    DateTime.TryParse(profileDTO.DobData, out auxDate);
                }

                // The zip code is cut to its first 5 characters ("12345-6789" becomes "12345") and
                // the mobile to its first 10; null stays null.
                string profileDTOZipCode = profileDTO.ZipCode != null && profileDTO.ZipCode.Length > 5 ? profileDTO.ZipCode.Substring(0, 5) : profileDTO.ZipCode;
                string profileDTOMobilePhone = profileDTO.MobilePhone != null && profileDTO.MobilePhone.Length > 10 ? profileDTO.MobilePhone.Substring(0, 10) : profileDTO.MobilePhone;

                FirstName.Value = originalFirstName = profileDTO.FirstName;
                LastName.Value = originalLastName = profileDTO.LastName;
                Birthday.Value = originalBirthday = auxDate;
                Email.Value = originalEmail = profileDTO.EmailAddress;
                ZipCode.Value = originalZipCode = profileDTOZipCode;
                Mobile.Value = originalMobileNumber = profileDTOMobilePhone;
                // Null or text other than "true"/"false" in any case leaves SMS authorization off.
                Boolean.TryParse(profileDTO.AuthorizeSms, out bool authorizeSms);
                AuthorizeSMS = originalAuthorizeSMS = authorizeSms;
                // Gender text is matched case-insensitively to GenderEnum, so "female" maps like
                // "Female"; blank text gives Unspecified, and text with no match throws, which
                // InitView catches.
                SelectedGender = string.IsNullOrWhiteSpace(profileDTO.Gender) ? GenderEnum.Unspecified : (GenderEnum)Enum.Parse(typeof(GenderEnum), profileDTO.Gender, true);
                originalGender = SelectedGender;
            }

            // When no usable profile was loaded, originalBirthday is still DateTime's default, so
            // the birthday field is replaced by a new object holding that value. This happens
            // before AddValidations, which then adds its rule to the new object through _birthday.
            if (Birthday.Value.Date != originalBirthday.Date)
            {
                Birthday = new ValidatableObject<DateTime>(originalBirthday);
            }
        }

        /// <summary>
        /// Any exception during validation makes the command report that it cannot execute instead
        /// of propagating.
        /// </summary>
        private bool CanSubmit()
        {
            try
            {
                var canSubmit = Validator(true);
                return canSubmit;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Each field gets its rules in order: a not-empty check first, then a format or length
        /// check. The zip code needs at least 5 characters, and the birthday rule carries the
        /// minimum-age message.
        /// </summary>
        private void AddValidations()
        {
            _firstName.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = TextResources.OTV_FIRSTNAME_ERROR });
            _firstName.Validations.Add(new IsValidLength<string>() { ValidationMessage = "Please provide your first name" });
            _lastName.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = TextResources.OTV_LASTNAME_ERROR });
            _lastName.Validations.Add(new IsValidLength<string>() { ValidationMessage = "Please provide your last name" });
            _email.Validations.Add(new IsNotNullOrEmptyRule<string>()
            {
                ValidationMessage = Strings.ISVALIDEMAILADDRESS
            });
            _email.Validations.Add(new IsValidEmailAddress<string>()
            {
                ValidationMessage = Strings.ISVALIDEMAILADDRESS
            });
            _birthday.Validations.Add(new IsBirthdayValidRule<DateTime>()
            {
                ValidationMessage = "ASPIRE members must be at least 18 years old."
            });
            _zipCode.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = TextResources.OTV_ZIPCODE_ERROR });
            _zipCode.Validations.Add(new IsValidLength<string>() { ValidationMessage = string.Format("A minimum of {0} characters required", 5), MinimumCharactersAllowed = 5 });
            _mobile.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = TextResources.OTV_MOBILE_ERROR });
            _mobile.Validations.Add(new IsValidMobilePhoneNumberRule<string>() { ValidationMessage = TextResources.OTV_MOBILEVALID_ERROR });
        }

        /// <summary>
        /// Both the result and IsSubmitButtonEnabled are set from the same check, so the bound
        /// button and the command agree.
        /// </summary>
        private bool Validator(bool keepState = true)
        {
            // Need to do this warap-around because of Birthday being a Date property to which
            // ValidatableObject is not fitted to.
            bool isBirthdayValid = Birthday.Validate(keepState) && Birthday.IsValid;

            // Because && short-circuits, validation stops at the first failing field, so later
            // fields are not validated in that pass. Email is not part of this check.
            IsSubmitButtonEnabled =
                FirstName.Validate(keepState) &&
                LastName.Validate(keepState) &&
                isBirthdayValid &&
                ZipCode.Validate(keepState) &&
                Mobile.Validate(keepState);

            return IsSubmitButtonEnabled;
        }

        /// <summary>
        /// The getter always returns the localized page title; a value set here goes to the base
        /// class but is not what this getter returns.
        /// </summary>
        public override String Title
        {
            get { return TextResources.OTV_TITLE; }
            set { base.Title = value; }
        }

        public override Thickness ContentPadding => new Thickness(0);

        public override bool ShowProfile => true;

        public override bool ShowHCP => true;
    }
}
