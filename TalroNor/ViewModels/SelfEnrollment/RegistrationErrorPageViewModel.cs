using Prism.Commands;
using Prism.Navigation;
using TalroNor.Resources;
using Xamarin.Essentials;

namespace TalroNor.ViewModels.SelfEnrollment
{
    /// <summary>
    /// View model for the page shown when the server refuses an enrolment as INVALID: back to
    /// sign in, or a call to Customer Support.
    /// </summary>
    public class RegistrationErrorPageViewModel : ViewModelBase
    {
        public string TitleText => TextResources.Sorry;
        public DelegateCommand BackToSignInCommand { get; }
        public DelegateCommand ContactCustomerSupportCommand { get; }

        public RegistrationErrorPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            BackToSignInCommand = new DelegateCommand(async () => await RunSafe(NavToPath("/Login")))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
            // The number the app's support messages give.
            ContactCustomerSupportCommand = new DelegateCommand(() => PhoneDialer.Open("1-800-555-0100"));
        }
    }
}
