/*
 * Base of the app's view models. The constructor fills in any dialog service or event aggregator
 * it was not given from the running Prism container, and builds the header commands, which are
 * disabled while ViewModelBaseAllowTap is false. RunSafe clears that flag while it awaits a task,
 * logs a failure through PrintExceptions and then sets the flag again. OnNavigatedTo starts
 * LoadElements through RunSafe without awaiting it, so subclasses load their data by overriding
 * LoadElements. The tab-bar commands come from one BottomTabBarViewModel, created the first time
 * any of them is read.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Prism.Services;
using TalroNor.Events;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// Base of the app's view models: navigation, dialogs and events of the page, the values and
    /// commands the header and tab-bar templates bind (title, profile picture, inbox badge, menu,
    /// ISI, tabs), and RunSafe, which runs a task with taps blocked and logs its failure.
    /// </summary>
    public abstract class ViewModelBase : ExtendedBindableBase, INavigationAware, IDestructible
    {
        private string _title;
        private bool _isBusy;
        private bool _allowTap = true;
        private bool _isLoadingData;
        private int _inboxBadgeNumber;
        private string _profilePictureUrl;
        private BottomTabBarViewModel _tabBar;

        public INavigationService NavigationService { get; }
        protected IPageDialogService PageDialogService { get; }
        protected IEventAggregator EventAggregator { get; }

        protected ViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService = null, IEventAggregator eventAggregator = null)
        {
            NavigationService = navigationService;
            // BaseViewModel and TabbedPageViewModel pass null here, so their dialog service always
            // comes from the container. With no current Prism application, Resolve returns null.
            PageDialogService = pageDialogService ?? Resolve<IPageDialogService>();
            EventAggregator = eventAggregator ?? Resolve<IEventAggregator>();
            ToggleMenuCommand = new DelegateCommand(() => EventAggregator.GetEvent<ToggleMenuEvent>().Publish());
            // ObservesCanExecute re-evaluates the command whenever ViewModelBaseAllowTap changes,
            // so the command is disabled while any RunSafe of this view model is running. The
            // leading "/" makes the path absolute, which rebuilds the navigation stack as menu,
            // navigation page, profile page.
            GoToMyProfileCommand = new DelegateCommand(async () => await RunSafe(NavigationService.NavigateAsync("/HamburguerMenu/CustomNavigationPage/ProfilePage"))).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // The parameter is the string "true", not a bool. NavToTab sends the same parameters
            // whether it selects an open tab or opens the tab navigator.
            GoToFindMySpecialistCommand = new DelegateCommand(async () => await RunSafe(NavToTab("Specialist", new NavigationParameters { { "showFavoriteHcp", "true" } }))).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // The third argument asks for modal navigation, so the ISI page opens over the current
            // page.
            ShowISICommand = new DelegateCommand(async () => await RunSafe(NavigationService.NavigateAsync("ISIPage", null, true))).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        /// <summary>
        /// Gives default(T), which is null for the service interfaces used here, when no Prism
        /// application is current.
        /// </summary>
        private static T Resolve<T>() => PrismApplicationBase.Current != null ? PrismApplicationBase.Current.Container.Resolve<T>() : default;

        public virtual string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>False while RunSafe runs a task; commands observe it so a second tap waits.</summary>
        public bool ViewModelBaseAllowTap
        {
            get => _allowTap;
            set => SetProperty(ref _allowTap, value);
        }

        public bool IsLoadingData
        {
            get => _isLoadingData;
            set => SetProperty(ref _isLoadingData, value);
        }

        public int InboxBadgeNumber
        {
            get => _inboxBadgeNumber;
            set => SetProperty(ref _inboxBadgeNumber, value);
        }

        public string ProfilePictureUrl
        {
            get => _profilePictureUrl;
            set => SetProperty(ref _profilePictureUrl, value);
        }

        public string PaxId { get; set; }

        public virtual bool ShowProfile => false;
        public virtual bool ShowHCP => false;
        public virtual Thickness ContentPadding => new Thickness(20, 0);
        public virtual Color ContentBackgroundColor => Color.Transparent;
        public virtual ScrollOrientation ScrollOrientation => ScrollOrientation.Vertical;
        public virtual TextAlignment TitleAlignment => TextAlignment.Center;

        /// <summary>The tab the bottom tab bar highlights: the screen's own name (OffersViewModel: Offers).</summary>
        public virtual string CurrentSelectedTab => this.GetScreenName();

        public ICommand ToggleMenuCommand { get; }
        public ICommand GoToMyProfileCommand { get; }
        public ICommand GoToFindMySpecialistCommand { get; }
        public ICommand ShowISICommand { get; }

        /// <summary>
        /// Created on the first read of any NavTo*Command and kept, so all five commands share one
        /// instance.
        /// </summary>
        private BottomTabBarViewModel TabBar => _tabBar ?? (_tabBar = new BottomTabBarViewModel(NavigationService, PageDialogService, Resolve<IPopupMessageService>()));
        public ICommand NavToHomeCommand => TabBar.HomeNavCommand;
        public ICommand NavToOffersCommand => TabBar.OffersNavCommand;
        public ICommand NavToRewardsCommand => TabBar.RewardsNavCommand;
        public ICommand NavToSpecialistCommand => TabBar.SpecialistNavCommand;
        public ICommand NavToGalleryCommand => TabBar.GalleryNavCommand;

        /// <summary>
        /// Xamarin.Essentials SecureStorage returns null when no value is stored under the key.
        /// </summary>
        public async Task<string> GetPaxId() => await SecureStorage.GetAsync("paxId");

        /// <summary>Runs the task with taps blocked (and the loading indicator up when asked); a
        /// failure is logged instead of crashing the page.</summary>
        public async Task RunSafe(Task task, bool showLoader = false)
        {
            try
            {
                // Clearing the flag raises PropertyChanged, which disables every command that
                // observes it until the finally block runs.
                ViewModelBaseAllowTap = false;
                if (showLoader) UserDialogs.Instance.ShowLoading(null);
                // The caller created the task before RunSafe was called, so it may already be
                // running. RunSafe only awaits it.
                await task;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller's await completes normally.
                PrintExceptions(ex);
            }
            finally
            {
                if (showLoader) UserDialogs.Instance.HideLoading();
                // Runs in finally so taps are enabled again after a failure as well as after
                // success.
                ViewModelBaseAllowTap = true;
            }
        }

        public void PrintExceptions(Exception ex)
        {
            Console.WriteLine(ex);
            // Each failure goes both to the console and to AnalyticsSender.
            AnalyticsSender.SendException(ex);
        }

        /// <summary>Selects a tab of the tab navigator when it is on screen, else opens it there.</summary>
        public async Task NavToTab(string tab, INavigationParameters parameters = null)
        {
            // SelectTabAsync reports no success when no tab navigator holding that tab is on
            // screen. The fallback then rebuilds the stack with selectedTab in the query string.
            var result = await NavigationService.SelectTabAsync(tab, parameters);
            if (!result.Success)
                await NavigationService.NavigateAsync($"/HamburguerMenu/TabNavigator?selectedTab={tab}", parameters);
        }

        public async Task NavToPath(string path, INavigationParameters parameters = null, bool useModalNavigation = false)
            => await NavigationService.NavigateAsync(path, parameters, useModalNavigation);

        protected virtual Task Init() => Task.CompletedTask;
        protected virtual Task LoadElements() => Task.CompletedTask;

        public virtual void OnNavigatedFrom(INavigationParameters parameters) { }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            // The returned task is discarded. RunSafe catches and logs failures, so a failed load
            // does not surface as an unobserved exception.
            _ = RunSafe(LoadElements());
        }

        public virtual void Destroy() { }
    }
}
