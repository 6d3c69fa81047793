/*
 * Each of the three commands hands one navigation task to the base class's RunSafe. Each is
 * enabled only while ViewModelBaseAllowTap is true, so all the buttons share one tap gate.
 */
using Prism.Commands;
using Prism.Navigation;
using TalroNor.Interfaces;

namespace TalroNor.ViewModels.SelfEnrollment
{
    /// <summary>
    /// View model for the join-now screen: starts registration (RegisterStep1), opens the terms
    /// through JoinNowService or returns to sign in.
    /// </summary>
    public class JoinNowViewModel : ViewModelBase
    {
        private readonly IJoinNowService _joinNowService;

        public DelegateCommand RegisterCommand { get; }
        public DelegateCommand TermsConditionsCommand { get; }
        public DelegateCommand BackToSignInCommand { get; }

        public JoinNowViewModel(INavigationService navigationService, IJoinNowService joinNowService)
            : base(navigationService)
        {
            _joinNowService = joinNowService;
            // RegisterStep1 is pushed relative to this page. "/Login" in BackToSignInCommand
            // starts with a slash, which Prism reads as an absolute URI that replaces the
            // navigation stack.
            RegisterCommand = new DelegateCommand(async () => await RunSafe(NavToPath("RegisterStep1")))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
            TermsConditionsCommand = new DelegateCommand(async () => await RunSafe(_joinNowService.TermsConditionsCommand(NavigationService)))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
            BackToSignInCommand = new DelegateCommand(async () => await RunSafe(NavToPath("/Login")))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
        }
    }
}
