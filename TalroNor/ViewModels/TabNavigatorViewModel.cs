/*
 * Tab container view model that only hands navigation and dialog services to ViewModelBase.
 */
using Prism.Navigation;
using Prism.Services;

namespace TalroNor.ViewModels
{
    public class TabNavigatorViewModel :ViewModelBase
    {
        public TabNavigatorViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }
    }
}
