// Stand-in for Prism.Forms' application base and page registration (Prism, Prism.Ioc): builds the
// container, lets the platform and the app register types, then calls OnInitialized.
using System;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>
    /// Unlike the library, which registers more required services here (IDeviceService and
    /// IModuleManager among them), this stub registers only the event aggregator, the page dialog
    /// service and the navigation service, so the other services cannot be resolved.
    /// </summary>
    public abstract class PrismApplicationBase : Application
    {
        private readonly IPlatformInitializer _platformInitializer;
        private IContainerExtension _container;

        public static new PrismApplicationBase Current => (PrismApplicationBase)Application.Current;
        public IContainerProvider Container => _container;
        protected INavigationService NavigationService { get; set; }

        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            _platformInitializer = initializer;
            _container = CreateContainerExtension();
            PageNavigationService.Container = _container;
            ViewModelLocationProvider.SetDefaultViewModelFactory(CreateViewModel);
            ModalPopped += (s, e) => PageNavigationService.OnBack(e.Modal);
            _container.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            _container.RegisterSingleton(typeof(IPageDialogService), typeof(PageDialogService));
            _container.Register(typeof(INavigationService), typeof(PageNavigationService));
            _platformInitializer?.RegisterTypes(_container);
            RegisterTypes(_container);
            // The library resolves the app's NavigationService from the container; this stub
            // creates it with new, so an INavigationService registered in RegisterTypes does not
            // replace it.
            NavigationService = new PageNavigationService();
            OnInitialized();
        }

        protected abstract IContainerExtension CreateContainerExtension();
        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
        protected abstract void OnInitialized();

        /// <summary>View models get a navigation service bound to their own page.</summary>
        private object CreateViewModel(object view, Type type)
        {
            Func<Page> owner = () =>
            {
                for (var e = view as Element; e != null; e = e.Parent)
                    if (e is Page page) return page;
                return null;
            };
            if (view is Page p) PageNavigationService.AttachLifecycle(p);
            return _container.Resolve(type, (typeof(INavigationService), new PageNavigationService(owner)));
        }
    }
}

namespace Prism.Ioc
{
    public static class IContainerRegistryExtensions
    {
        public static void RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null) where TView : Page
            => RegisterForNavigation(registry, typeof(TView), name);

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null) where TView : Page
        {
            ViewModelLocationProvider.Register<TView, TViewModel>();
            RegisterForNavigation(registry, typeof(TView), name);
        }

        public static void RegisterForNavigation(this IContainerRegistry registry, Type viewType, string name)
            => PageNavigationRegistry.Register(name ?? viewType.Name, viewType);
    }
}
