using Prism.Commands;
using Prism.Navigation;

namespace TalroNor.ViewModels
{
    /// <summary>After a reset link was asked for: back to sign in.</summary>
    public class ForgotPasswordResultViewModel : ViewModelBase
    {
        public DelegateCommand BackToSignInCommand { get; }

        public ForgotPasswordResultViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            BackToSignInCommand = new DelegateCommand(async () => await RunSafe(NavToPath("/Login")));
        }
    }
}
