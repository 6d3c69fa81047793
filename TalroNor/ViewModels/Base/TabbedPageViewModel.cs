using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using TalroNor.Common.Services.Utils;

namespace TalroNor.ViewModels.Base
{
    /// <summary>
    /// Base of the view models of pages with their own tab bar (activity summary, certificates):
    /// ViewModelBase with the app logger and the page lifecycle.
    /// </summary>
    public abstract class TabbedPageViewModel : ViewModelBase, IPageLifecycleAware
    {
        protected readonly INavigationService _navigationService;
        protected readonly IAppLoggerService _appLoggerService;

        protected IAppLoggerService AppLoggerService => _appLoggerService;

        protected TabbedPageViewModel(INavigationService navigationService, IAppLoggerService appLoggerService, IEventAggregator eventAggregator)
            : base(navigationService, null, eventAggregator)
        {
            _navigationService = navigationService;
            _appLoggerService = appLoggerService;
        }

        public virtual void OnAppearing() { }
        public virtual void OnDisappearing() { }
    }
}
