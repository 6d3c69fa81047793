/*
 * SIGN IN and JOIN NOW both hand navigation to IAppNavigationService with this page's
 * NavigationService, and both are blocked while ViewModelBaseAllowTap is false.
 */
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Interfaces;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// The start screen: SIGN IN opens Login, JOIN NOW starts enrolment. Each time it appears the
    /// social sign-in state of an earlier attempt is reset.
    /// </summary>
    public class LandingViewModel : ViewModelBase, IPageLifecycleAware
    {
        private readonly IAppNavigationService _appNavigationService;
        private readonly ILandingService _landingService;

        public DelegateCommand LoginCommand { get; }
        public DelegateCommand JoinNowCommand { get; }

        public LandingViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
                                IAppNavigationService appNavigationService, ILandingService landingService)
            : base(navigationService, pageDialogService)
        {
            _appNavigationService = appNavigationService;
            _landingService = landingService;
            LoginCommand = new DelegateCommand(async () => await RunSafe(_appNavigationService.NavigateTo(NavigationService, "Login")))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
            JoinNowCommand = new DelegateCommand(async () => await RunSafe(_appNavigationService.GoToJoinNow(NavigationService)))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        /// <summary>
        /// Runs on every appearance, not only the first, including returns from Login or enrolment.
        /// </summary>
        public async void OnAppearing() => await _landingService.OnAppearingInstructions();

        public void OnDisappearing() { }
    }
}
