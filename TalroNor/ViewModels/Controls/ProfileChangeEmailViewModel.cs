/*
 * Drives a change-email form. It preloads the user's current email, validates a proposed new one,
 * and on save asks the full profile service to update the account. On success it logs two
 * analytics events, pops the top popup, pushes a notice popup and raises OnEmailChanged. On a
 * false result it shows a generic error popup instead. The save command is enabled only while the
 * new email passes its rules and differs from the current one, and it is re-checked whenever
 * NewEmail.IsValid changes.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.Validations;
using TalroNor.Views.Popups;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;

namespace TalroNor.ViewModels.Controls
{
    public class ProfileChangeEmailViewModel : ViewModelBase
    {
        #region Services
        readonly IAppLoggerService _appLoggerService;
        readonly IMyProfileService _myProfileService;
        readonly IFullProfileService _fullProfileService;
        #endregion Services

        #region Events
        /// <summary>
        /// Raised only after the service reported success and the notice popup was pushed.
        /// </summary>
        public event EventHandler OnEmailChanged;
        #endregion Events

        #region Fields

        ValidatableObject<string> _email;
        ValidatableObject<string> _newEmail;
        #endregion Fields

        #region Properties
        public ValidatableObject<string> Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }
        public ValidatableObject<string> NewEmail
        {
            get => _newEmail;
            set => SetProperty(ref _newEmail, value);
        }

        public DelegateCommand SaveNewEmailCommand { get; set; }
        #endregion Properties

        public ProfileChangeEmailViewModel(INavigationService navigationService, IMyProfileService myProfileService, IFullProfileService fullProfileService, IPageDialogService pageDialogService, IAppLoggerService appLoggerService) :
            base(navigationService, pageDialogService)
        {
            _appLoggerService = appLoggerService;
            _myProfileService = myProfileService;
            _fullProfileService = fullProfileService;

            // InitView is async void and is not awaited, so the constructor returns before
            // Email.Value is fetched. The rules on NewEmail are added only after that fetch
            // completes, so until then NewEmail has no rules.
            InitView();

            SaveNewEmailCommand = new DelegateCommand(async () => await RunSafe(SaveNewEmail()), CanSave).ObservesProperty(() => NewEmail.IsValid);
        }

        #region Initialization
        async void InitView()
        {
            // Writes the backing fields directly, so no PropertyChanged is raised. Both objects
            // exist before the first await, so the command's observed NewEmail.IsValid path is
            // never null.
            _email = new ValidatableObject<string>("");
            _newEmail = new ValidatableObject<string>("");

            Email.Value = await _fullProfileService.GetUserEmail();

            AddValidations();
        }
        #endregion Initialization

        #region Methods
        async Task SaveNewEmail()
        {
            try
            {
                // Uses the default keepState of true, unlike CanSave.
                if (Validate())
                {
                    if (await _fullProfileService.UpdateUserEmailAccount(NewEmail.Value))
                    {
                        // Screen Name
                        _appLoggerService.AddEvent(CustomEvents.Engagement, CustomParameters.Update, "Profile - Email");

                        // MsrKey
                        _appLoggerService.AddEvent(CustomEvents.EmailChanged, new System.Collections.Generic.KeyValuePair<string, string>("pax_Id", _myProfileService.PaxId));

                        // Pops the topmost popup before pushing the notice, so the notice takes
                        // its place on the popup stack.
                        await PopupNavigation.Instance.PopAsync();
                        var popup = new WarningPopup("If the provided email address is already\nregistered with ASPIRE Fenvenor Rewards,\nyou will need to select a new email address.\nIf you need further assistance, contact\nASPIRE Fenvenor Rewards Customer\nSupport at 1-800-555-0100 for more\ninformation.", "OK", "", "", false);
                        await PopupNavigation.Instance.PushAsync(popup);
                        OnEmailChanged?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        // Reached when UpdateUserEmailAccount returns false. Exceptions go to the
                        // empty catch instead and show nothing.
                        var errorPopup = new WarningPopup(TextResources.ErrorOcurredTryAgain, "OK", "", "", false);
                        await PopupNavigation.Instance.PushAsync(errorPopup);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        void AddValidations()
        {
            // Rules run in this order: empty check first, then address format, each with its own
            // message.
            _newEmail.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = ZalteRio.Commons.Strings.ISVALIDEMAILADDRESS_PROFILE });
            _newEmail.Validations.Add(new IsValidEmailAddress<string> { ValidationMessage = ZalteRio.Commons.Strings.ISVALIDEMAILADDRESS });
        }

        bool Validate(bool keepState = true) => NewEmail.Validate(keepState) && NewEmail.Value != Email.Value;
        /// <summary>
        /// Passes keepState false. It is called each time the command re-queries after
        /// NewEmail.IsValid changes.
        /// </summary>
        bool CanSave() => Validate(false);
        #endregion Methods
    }
}
