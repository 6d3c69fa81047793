using Prism.Commands;
using Prism.Navigation;
using TalroNor.Interfaces;

namespace TalroNor.ViewModels
{
    /// <summary>After a reset link was asked for: back to sign in.</summary>
    public class ForgotPasswordResultViewModel : ViewModelBase
    {
        public DelegateCommand BackToSignInCommand { get; }

        public ForgotPasswordResultViewModel(INavigationService navigationService, IAppNavigationService appNavigationService)
            : base(navigationService)
        {
            BackToSignInCommand = new DelegateCommand(async () => await RunSafe(appNavigationService.NavigateTo(NavigationService, "/Login")));
        }
    }
}
