/*
 * Checks the entered e-mail against two rules, then asks the enrollment service to send a reset
 * link. Depending on the answer it shows a generic warning or moves on to the result page. Both
 * commands run inside RunSafe, and submit is also gated by ViewModelBaseAllowTap.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using TalroNor.CORE.Interfaces.Enrollment;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.Validations;
using ZalteRio.Commons;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// Asks for a password-reset link for the e-mail entered; the result page does not tell
    /// whether the address is registered.
    /// </summary>
    public class ForgotPasswordViewModel : ViewModelBase
    {
        private readonly IEnrollmentService _enrollmentService;
        private readonly IPopupMessageService _popupMessageService;

        public ValidatableObject<string> Email { get; } = new ValidatableObject<string>(string.Empty);
        public DelegateCommand SubmitCommand { get; }
        public DelegateCommand BackToSignInCommand { get; }

        public ForgotPasswordViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IEnrollmentService enrollmentService, IPopupMessageService popupMessageService)
            : base(navigationService, pageDialogService)
        {
            _enrollmentService = enrollmentService;
            _popupMessageService = popupMessageService;
            // Both rules report the same message, so an empty address and a malformed one look the
            // same to the member.
            Email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Strings.ISVALIDEMAILADDRESS });
            Email.Validations.Add(new IsValidEmailAddress<string> { ValidationMessage = Strings.ISVALIDEMAILADDRESS });
            SubmitCommand = new DelegateCommand(async () => await RunSafe(Submit())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            BackToSignInCommand = new DelegateCommand(async () => await RunSafe(NavToPath("/Login")));
        }

        /// <summary>ForgotPasswordCallFor answers an empty text when the request failed.</summary>
        private async Task Submit()
        {
            // A failed validation returns before any request is sent.
            if (!Email.Validate())
                return;
            // The address is trimmed before it is sent. A non-empty answer pushes the result page
            // on top of this one, while the back command's absolute /Login path replaces the whole
            // stack.
            if (string.IsNullOrEmpty(await _enrollmentService.ForgotPasswordCallFor(Email.Value.Trim())))
                await _popupMessageService.WarningMessage(TextResources.GenericError);
            else
                await NavToPath("ForgotPasswordResult");
        }
    }
}
