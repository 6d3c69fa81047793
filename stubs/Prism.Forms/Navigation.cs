// Stand-in for Prism.Forms' page navigation: navigation by URI ("/A" resets the root, "A/B" pushes
// both, "?key=value" adds parameters), NavigationPage, modal pages, flyout and tabbed pages, and the view-model lifecycle calls (Initialize, OnNavigatedTo/From, Destroy,
// OnAppearing/OnDisappearing, IsActive).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public static class PageNavigationRegistry
    {
        private static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType) => Pages[name] = pageType;
        public static Type GetPageType(string name) => Pages.TryGetValue(name, out var t) ? t : null;
        public static IEnumerable<string> GetNames(Type pageType) => Pages.Where(p => p.Value == pageType).Select(p => p.Key);
        public static IEnumerable<string> Names => Pages.Keys.ToList();
    }

    internal class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
    }

    public class PageNavigationService : INavigationService
    {
        internal static IContainerProvider Container;

        /// <summary>Raised when a navigation fails; Prism reports it only in the result, which the
        /// app never reads, so the host listens here to show the reason.</summary>
        public static event Action<string, Exception> NavigationFailed;

        private static INavigationParameters _backParameters;
        private readonly Func<Page> _owner;

        public PageNavigationService() : this(null) { }
        public PageNavigationService(Func<Page> owner) { _owner = owner; }

        private static Application App => Application.Current;
        private static INavigation Modal => App.MainPage.Navigation;

        private Page Current
        {
            get
            {
                var page = _owner?.Invoke();
                return page != null && IsShown(page) ? page : PageUtilities.GetCurrentPage(App.MainPage);
            }
        }

        private static bool IsShown(Page page)
        {
            for (Element e = page; e != null; e = e.Parent)
                if (e is Application) return true;
            return false;
        }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        /// <summary>
        /// Unlike the library, which passes animated on to Xamarin.Forms, this stub ignores
        /// animated, so every push and modal push animates; no IConfirmNavigation check runs
        /// either, so a view model cannot cancel the navigation.
        /// </summary>
        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (name.StartsWith("/"))
                    await NavigateAbsolute(segments, parameters);
                else
                    await NavigateFrom(Current, segments, parameters, useModalNavigation);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                NavigationFailed?.Invoke(name, ex);
                return new NavigationResult();
            }
        }

        private static INavigationParameters ParametersFor(string segment, INavigationParameters parameters)
        {
            var i = segment.IndexOf('?');
            var result = new NavigationParameters(i < 0 ? null : segment.Substring(i));
            if (parameters != null)
                foreach (var p in parameters) result.Add(p.Key, p.Value);
            return result;
        }

        private static string NameOf(string segment) => segment.Split('?')[0];

        private static Page CreatePage(string segment, INavigationParameters parameters)
        {
            var name = NameOf(segment);
            var type = PageNavigationRegistry.GetPageType(name) ?? throw new KeyNotFoundException($"No page is registered for navigation under '{name}'.");
            var page = (Page)Container.Resolve(type);
            Configure(page);
            // Only the library's selectedTab parameter is read; its createTab parameter, which
            // adds a tab while navigating, has no effect in this stub.
            if (page is TabbedPage tabs && parameters.TryGetValue("selectedTab", out string selected) && FindChild(tabs, selected) is Page tab)
                tabs.CurrentPage = tab;
            return page;
        }

        /// <summary>Autowires the page's view model (and its tabs') and attaches the lifecycle calls.</summary>
        internal static void Configure(Page page)
        {
            if (ViewModelLocator.GetAutowireViewModel(page) == null) ViewModelLocator.SetAutowireViewModel(page, true);
            AttachLifecycle(page);
            if (page is TabbedPage tabs)
            {
                foreach (var child in tabs.Children) Configure(child);
                var current = tabs.CurrentPage;
                tabs.CurrentPageChanged += (s, e) =>
                {
                    if (current != null) Invoke<IActiveAware>(current, a => a.IsActive = false);
                    current = tabs.CurrentPage;
                    if (current != null) Invoke<IActiveAware>(current, a => a.IsActive = true);
                };
                if (current != null) Invoke<IActiveAware>(current, a => a.IsActive = true);
            }
            if (page is NavigationPage nav)
                nav.Popped += (s, e) => OnBack(e.Page);
        }

        private static readonly BindableProperty AttachedProperty =
            BindableProperty.CreateAttached("LifecycleAttached", typeof(bool), typeof(PageNavigationService), false);

        internal static void AttachLifecycle(Page page)
        {
            if ((bool)page.GetValue(AttachedProperty)) return;
            page.SetValue(AttachedProperty, true);
            page.Appearing += (s, e) => Invoke<IPageLifecycleAware>(page, a => a.OnAppearing());
            page.Disappearing += (s, e) => Invoke<IPageLifecycleAware>(page, a => a.OnDisappearing());
        }

        internal static void Invoke<T>(Page page, Action<T> action)
        {
            if (page is T p) action(p);
            if (page.BindingContext is T vm && !ReferenceEquals(vm, page)) action(vm);
        }

        private static IEnumerable<Page> Shown(Page page)
        {
            yield return page;
            var inner = page is FlyoutPage f ? f.Detail : page is NavigationPage n ? n.CurrentPage : page is TabbedPage t ? t.CurrentPage : null;
            if (inner != null)
                foreach (var p in Shown(inner)) yield return p;
        }

        /// <summary>
        /// Only IInitialize and IInitializeAsync are called here; the library also runs
        /// IAutoInitialize, which sets view model properties from the parameters.
        /// </summary>
        private static async Task Initialize(Page page, INavigationParameters parameters)
        {
            Invoke<IInitialize>(page, a => a.Initialize(parameters));
            var tasks = new List<Task>();
            Invoke<IInitializeAsync>(page, a => tasks.Add(a.InitializeAsync(parameters)));
            foreach (var t in tasks) await t;
            if (page is TabbedPage tabs)
                foreach (var child in tabs.Children) await Initialize(child, parameters);
        }

        private static void NavigatedTo(Page page, INavigationParameters parameters)
        {
            foreach (var p in Shown(page)) Invoke<INavigatedAware>(p, a => a.OnNavigatedTo(parameters));
        }

        private static void NavigatedFrom(Page page, INavigationParameters parameters)
        {
            if (page == null) return;
            foreach (var p in Shown(page)) Invoke<INavigatedAware>(p, a => a.OnNavigatedFrom(parameters));
        }

        private static void Destroy(Page page)
        {
            var children = page is FlyoutPage f ? new[] { f.Flyout, f.Detail }
                : page is MultiPage<Page> m ? m.Children.ToArray()
                : page is NavigationPage n ? n.Navigation.NavigationStack.ToArray() : new Page[0];
            foreach (var child in children.Where(c => c != null)) Destroy(child);
            Invoke<IDestructible>(page, a => a.Destroy());
        }

        private async Task NavigateAbsolute(List<string> segments, INavigationParameters parameters)
        {
            var previous = App.MainPage;
            var previousShown = previous == null ? null : PageUtilities.GetCurrentPage(previous);
            var root = CreatePage(segments[0], ParametersFor(segments[0], parameters));
            await Initialize(root, ParametersFor(segments[0], parameters));
            // What goes inside the new root (a flyout's detail, a navigation page's root) is
            // put in place before the root is shown; the rest is pushed from it afterwards.
            var composed = new List<(Page page, INavigationParameters parameters)> { (root, ParametersFor(segments[0], parameters)) };
            var rest = segments.Skip(1).ToList();
            while (rest.Count > 0 && await Compose(composed.Last().page, rest[0], parameters) is Page child)
            {
                composed.Add((child, ParametersFor(rest[0], parameters)));
                rest.RemoveAt(0);
            }
            var oldModals = previous?.Navigation.ModalStack.ToList() ?? new List<Page>();
            _resetting = true;
            try { while (previous != null && previous.Navigation.ModalStack.Count > 0) await previous.Navigation.PopModalAsync(false); }
            finally { _resetting = false; }
            NavigatedFrom(previousShown, parameters ?? new NavigationParameters());
            App.MainPage = root;
            foreach (var old in oldModals.Concat(new[] { previous }).Where(p => p != null)) Destroy(old);
            for (var i = 0; i < composed.Count; i++)
            {
                if (i < composed.Count - 1) Invoke<INavigatedAware>(composed[i].page, a => a.OnNavigatedTo(composed[i].parameters));
                else NavigatedTo(composed[i].page, composed[i].parameters);
            }
            await NavigateFrom(PageUtilities.GetCurrentPage(root), rest, parameters, null);
        }

        private static bool _resetting;

        /// <summary>Puts the page of the segment inside a container page: as a flyout's detail or as
        /// the root of an empty navigation page; null when the page is not a container that can take it.</summary>
        private static async Task<Page> Compose(Page container, string segment, INavigationParameters parameters)
        {
            var segmentParameters = ParametersFor(segment, parameters);
            switch (container)
            {
                case FlyoutPage flyout:
                    var detail = CreatePage(segment, segmentParameters);
                    await Initialize(detail, segmentParameters);
                    flyout.Detail = detail;
                    flyout.IsPresented = false;
                    return detail;
                case NavigationPage nav when nav.Navigation.NavigationStack.Count == 0:
                    var first = CreatePage(segment, segmentParameters);
                    await Initialize(first, segmentParameters);
                    await nav.PushAsync(first);
                    return first;
                default:
                    return null;
            }
        }

        private async Task NavigateFrom(Page from, List<string> segments, INavigationParameters parameters, bool? useModalNavigation)
        {
            if (segments.Count == 0) return;
            var segment = segments[0];
            var segmentParameters = ParametersFor(segment, parameters);
            var container = from is NavigationPage n0 ? n0 : NavigationPageOf(from);
            var page = CreatePage(segment, segmentParameters);
            await Initialize(page, segmentParameters);
            var shownBefore = PageUtilities.GetCurrentPage(App.MainPage);
            if (container != null && useModalNavigation != true)
                await container.PushAsync(page);
            else
                await Modal.PushModalAsync(page);
            NavigatedFrom(shownBefore, segmentParameters);
            NavigatedTo(page, segmentParameters);
            await NavigateFrom(page, segments.Skip(1).ToList(), parameters, null);
        }

        private static NavigationPage NavigationPageOf(Page page)
        {
            for (var e = page?.Parent; e != null; e = e.Parent)
            {
                if (e is NavigationPage nav) return nav;
                if (!(e is TabbedPage)) return null;
            }
            return null;
        }

        internal static Page FindChild(TabbedPage tabs, string name)
            => tabs.Children.FirstOrDefault(c =>
            {
                var type = (c is NavigationPage n ? n.RootPage : c)?.GetType();
                return type != null && (type.Name == name || PageNavigationRegistry.GetNames(type).Contains(name));
            });

        internal INavigationResult SelectTab(string name, INavigationParameters parameters)
        {
            Element e = _owner?.Invoke() ?? Current;
            while (e != null && !(e is TabbedPage)) e = e.Parent;
            var tabs = e as TabbedPage ?? Shown(App.MainPage).OfType<TabbedPage>().LastOrDefault();
            var tab = tabs == null ? null : FindChild(tabs, name);
            if (tab == null) return new NavigationResult();
            var before = tabs.CurrentPage;
            if (before == tab) return new NavigationResult { Success = true };
            tabs.CurrentPage = tab;
            NavigatedFrom(before, parameters);
            NavigatedTo(tab, parameters);
            return new NavigationResult { Success = true };
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        /// <summary>
        /// Unlike the library, no IConfirmNavigation check runs before the pop, so the view model
        /// being left cannot refuse to go back.
        /// </summary>
        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            try
            {
                var page = Current;
                var nav = page as NavigationPage ?? NavigationPageOf(page);
                _backParameters = parameters ?? new NavigationParameters();
                if (nav != null && nav.Navigation.NavigationStack.Count > 1)
                    await nav.PopAsync();
                else if (Modal.ModalStack.Count > 0)
                    await Modal.PopModalAsync();
                else
                    return new NavigationResult();
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                NavigationFailed?.Invoke("GoBack", ex);
                return new NavigationResult();
            }
            finally { _backParameters = null; }
        }

        /// <summary>After any pop (by the app or by the system back button): the popped page is
        /// navigated from and destroyed, the page now shown is navigated to.</summary>
        internal static void OnBack(Page popped)
        {
            if (_resetting) return;
            var parameters = _backParameters ?? new NavigationParameters();
            NavigatedFrom(popped, parameters);
            var shown = PageUtilities.GetCurrentPage(App.MainPage);
            if (shown != null) NavigatedTo(shown, parameters);
            Destroy(popped);
        }
    }
}
