/*
 * Drives a change-password form with a new password, its confirmation and the current password.
 * Six rules check the new password, each tagged with a code. Four read-only flags look for those
 * codes in Password.ErrorCodes so the UI can mark which requirements are met, and they are
 * re-raised on every Password value change. On save, a request built from the new and current
 * passwords goes to the profile service. A null response counts as success: it logs events,
 * removes the stored password, hands the new one to the biometrics service, clears the form and
 * raises OnPasswordChanged. Any exception shows a generic error popup.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Enums;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models.RequestObjects.MyProfile;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.Validations;
using TalroNor.Views.Popups;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalroNor.ViewModels.Controls
{
    public class ProfileChangePasswordViewModel : ViewModelBase
    {
        #region Services
        readonly IPasswordService _passwordService;
        readonly IAppLoggerService _appLoggerService;
        readonly IMyProfileService _profileService;
        readonly IBiometricsService _biometricsService;
        #endregion Services

        #region Events
        /// <summary>
        /// Raised only on the null-response path, after the form has been reset.
        /// </summary>
        public event EventHandler OnPasswordChanged;
        #endregion Events

        #region Fields
        ValidatableObject<string> _password;
        ValidatableObject<string> _confirmPassword;
        /// <summary>
        /// Not validated. It is only passed to ComposeRequest and blanked by ResetView.
        /// </summary>
        string _currentPassword;
        #endregion Fields

        #region Properties
        public ValidatableObject<string> Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }
        public ValidatableObject<string> ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }
        public string CurrentPassword
        {
            get => _currentPassword;
            set => SetProperty(ref _currentPassword, value);
        }

        #region Validation bools
        /// <summary>
        /// Each flag is true only when Password is non-empty and its rule's code is absent from
        /// ErrorCodes, so an empty password shows all four as unmet. Codes compare as the enum's
        /// decimal text from ToString("D"), the same format used for UIID in AddValidations.
        /// </summary>
        public bool HasMinimumChars => !Password.IsEmpty && !(Password.ErrorCodes.Any(x => x == PasswordRuleCodes.ARValidPasswordMinChars.ToString("D")));
        public bool HasAtLeastOneUppercase => !Password.IsEmpty && !(Password.ErrorCodes.Any(x => x == PasswordRuleCodes.ARValidPasswordNoUpRule.ToString("D")));
        public bool HasAtLeastOneNumber => !Password.IsEmpty && !(Password.ErrorCodes.Any(x => x == PasswordRuleCodes.ARValidPasswordNoDigit.ToString("D")));
        public bool HasAtLeastOneSpecialChar => !Password.IsEmpty && !(Password.ErrorCodes.Any(x => x == PasswordRuleCodes.ARValidPasswordNoSpecialRule.ToString("D")));
        /// <summary>
        /// The save command does not read this property; it re-validates through CanSave instead.
        /// </summary>
        public bool IsValid => Password.IsValid && ConfirmPassword.IsValid;
        #endregion Validation bools

        public DelegateCommand SaveNewPasswordCommand { get; set; }
        #endregion Properties

        public ProfileChangePasswordViewModel(INavigationService navigationService, IMyProfileService profileService, IPageDialogService pageDialogService,
            IPasswordService passwordService, IAppLoggerService appLoggerService, IBiometricsService biometricsService) : base(navigationService, pageDialogService)
        {
            _profileService = profileService;
            _passwordService = passwordService;
            _appLoggerService = appLoggerService;
            _biometricsService = biometricsService;

            // InitView contains no await, so it runs to completion here. The objects, handler and
            // rules exist before the command below observes them.
            InitView();

            // CanSave is re-queried when either Password.IsValid or ConfirmPassword.IsValid
            // changes.
            SaveNewPasswordCommand = new DelegateCommand(async () => await RunSafe(SaveNewPassword()), CanSave)
                                                        .ObservesProperty(() => Password.IsValid)
                                                        .ObservesProperty(() => ConfirmPassword.IsValid);
        }

        #region Initialization
        async void InitView()
        {
            _password = new ValidatableObject<string>("");
            _confirmPassword = new ValidatableObject<string>("");

            // Only Password changes refresh the flags; ConfirmPassword changes do not.
            Password.ValueChanged += PasswordValueChanged;

            AddValidations();
        }

        void PasswordValueChanged(object sender, EventArgs e)
        {
            // The flags are computed getters, so the UI sees new values only through these
            // notifications. The names must match the property names exactly.
            RaisePropertyChanged("HasMinimumChars");
            RaisePropertyChanged("HasAtLeastOneNumber");
            RaisePropertyChanged("HasAtLeastOneSpecialChar");
            RaisePropertyChanged("HasAtLeastOneUppercase");
        }
        #endregion Initialization

        #region Methods
        void ResetView()
        {
            // Errors are cleared after the values are blanked, so no rule message stays on the
            // emptied fields.
            Password.Value = "";
            CurrentPassword = "";
            ConfirmPassword.Value = "";
            Password.Errors.Clear();
            ConfirmPassword.Errors.Clear();
        }

        async Task SaveNewPassword()
        {
            try
            {

                if (Validate())
                {
                    // Validate uses keepState true here; CanSave uses false.
                    var request = _passwordService.ComposeRequest(Password.Value, CurrentPassword);

                    var resp = await _profileService.ChangePassword(request);

                    // Success is signalled by a null response. A non-null response ends the method
                    // with the form unchanged and no popup.
                    if (resp == null)
                    {
                        // MsrKey
                        _appLoggerService.AddEvent(CustomEvents.PasswordChanged, new System.Collections.Generic.KeyValuePair<string, string>("pax_Id", await SecureStorage.GetAsync("paxId")));

                        // Screen Name
                        _appLoggerService.AddEvent(CustomEvents.Engagement, CustomParameters.Update, "Profile - Password");

                        // The stored Password key is removed before the biometrics service
                        // receives the new value.
                        SecureStorage.Remove("Password");
                        await _biometricsService.UpdatePassword(Password.Value);
                        // This must run after UpdatePassword, because ResetView blanks
                        // Password.Value.
                        ResetView();
                        OnPasswordChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception)
            {
                // Catches any exception thrown in the save, from ComposeRequest through the
                // storage and biometrics calls.
                var errorPopup = new WarningPopup(TextResources.ErrorOcurredTryAgain, "OK", "", "", false);
                await PopupNavigation.Instance.PushAsync(errorPopup);
            }
        }

        void AddValidations()
        {
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Password is required", UIID = PasswordRuleCodes.ARValidPasswordNotEmpty.ToString("D") });
            // This rule and the four after it have a single-space message; the requirement flags
            // read their codes instead. The lowercase rule's code has no matching flag.
            _password.Validations.Add(new IsTenCharsMinimum<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ARValidPasswordMinChars.ToString("D") });
            _password.Validations.Add(new ItHasAtLeastOneLowerCaseCharacter<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ARValidPasswordNoLowRule.ToString("D") });
            _password.Validations.Add(new ItHasAtLeastOneUpperCaseCharacter<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ARValidPasswordNoUpRule.ToString("D") });
            _password.Validations.Add(new ItHasAtLeastOneDigit<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ARValidPasswordNoDigit.ToString("D") });
            _password.Validations.Add(new ItHasAtLeastOneSpecialCharacter<string> { ValidationMessage = " ", UIID = PasswordRuleCodes.ARValidPasswordNoSpecialRule.ToString("D") });
            // Checks the confirmation against the password object in _password. It sets no UIID,
            // so no flag reflects it.
            _confirmPassword.Validations.Add(new IsEqualToReference<string>(ref _password)
            {
                ValidationMessage = "Password and Password Confirmation do not match",
            });
        }

        /// <summary>
        /// Short-circuits: ConfirmPassword is validated only when Password passes.
        /// </summary>
        bool Validate(bool keepState = true) => Password.Validate(keepState) && ConfirmPassword.Validate(keepState);
        bool CanSave() => Validate(false);
        #endregion Methods
    }
}
