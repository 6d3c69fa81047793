/*
 * Checks a re-entered password by calling the login service with the signed-in member's e-mail and
 * that password. It then reports the result through OnLoginResult and sets the bound error text
 * and flag. ValidatePasswordCommand is gated by the base class's ViewModelBaseAllowTap and runs
 * the check inside RunSafe.
 */
using TalroNor.Interfaces;
using TalroNor.Models;
using TalroNor.Resources;
using ZalteRio.Exceptions;
using ZalteRio.Interfaces;
using ZalteRio.Models.RequestObjects;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;

namespace TalroNor.ViewModels.Controls
{
    /// <summary>
    /// View model of the popup that confirms the member's password before biometric sign-in is
    /// turned on. The password is checked by signing in with it as the signed-in member;
    /// OnLoginResult reports the outcome with the password entered.
    /// </summary>
    public class PasswordConfirmationPopupViewModel : ViewModelBase
    {
        readonly INonAuthentication _nonAuthService;
        readonly IFullProfileService _fullProfileService;

        public event EventHandler<PasswordConfirmationEventArgs> OnLoginResult;

        string _password;
        string _errorMessage;
        bool _hasErrorMessage;

        public string Password { get => _password; set => SetProperty(ref _password, value); }
        public string ErrorMessage { get => _errorMessage; set => SetProperty(ref _errorMessage, value); }
        public bool HasErrorMessage { get => _hasErrorMessage; set => SetProperty(ref _hasErrorMessage, value); }

        public DelegateCommand ValidatePasswordCommand { get; }

        public PasswordConfirmationPopupViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            INonAuthentication nonAuthService, IFullProfileService fullProfileService) : base(navigationService, pageDialogService)
        {
            _nonAuthService = nonAuthService;
            _fullProfileService = fullProfileService;
            ValidatePasswordCommand = new DelegateCommand(async () => await RunSafe(ValidatePassword())).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        async Task ValidatePassword()
        {
            var isSuccessful = false;
            // The error text is chosen before the call: the required-field message for an empty
            // password, otherwise the generic message. A server exception replaces the generic
            // message with its own user message. The text is only shown when HasErrorMessage
            // becomes true.
            ErrorMessage = string.IsNullOrEmpty(Password) ? "Password is required" : TextResources.ErrorOcurredTryAgain;
            try
            {
                if (!string.IsNullOrEmpty(Password))
                {
                    var response = await _nonAuthService.Login(new UserLoginCredentials { userName = await _fullProfileService.GetUserEmail(), password = Password });
                    // A login counts as successful only when the response carries a pax; a null
                    // response and a missing pax both count as a failed check.
                    isSuccessful = response?.pax != null;
                }
            }
            catch (HttpServerException hx)
            {
                ErrorMessage = hx.UserMessage;
            }

            HasErrorMessage = !isSuccessful;
            // The event is raised on failure too, with the password as typed. An exception other
            // than HttpServerException leaves the method before this line, so no event is raised
            // for it.
            OnLoginResult?.Invoke(this, new PasswordConfirmationEventArgs { IsSuccessful = isSuccessful, Password = Password });
        }
    }
}
