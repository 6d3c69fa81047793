using System.ComponentModel;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using TalroNor.Common.Services.Utils;

namespace TalroNor.ViewModels.Base
{
    /// <summary>
    /// Base of the menu's view model: ViewModelBase with the app logger and the page lifecycle.
    /// AllowTap is ViewModelBaseAllowTap under the name the menu uses.
    /// </summary>
    public abstract class BaseViewModel : ViewModelBase, IPageLifecycleAware
    {
        protected readonly INavigationService _navigationService;
        protected readonly IEventAggregator _eventAggregator;

        protected IAppLoggerService AppLogger { get; }

        public bool AllowTap => ViewModelBaseAllowTap;

        protected BaseViewModel(INavigationService navigationService, IAppLoggerService appLoggerService, IEventAggregator eventAggregator)
            : base(navigationService, null, eventAggregator)
        {
            _navigationService = navigationService;
            _eventAggregator = eventAggregator;
            AppLogger = appLoggerService;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(ViewModelBaseAllowTap)) RaisePropertyChanged(nameof(AllowTap));
        }

        public virtual void OnAppearing() { }
        public virtual void OnDisappearing() { }
    }
}
