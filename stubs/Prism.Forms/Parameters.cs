// Stand-in for Prism.Forms' navigation parameters and the navigation-aware contracts (Prism.Navigation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    /// <summary>
    /// Has fewer members than the library's interface: GetValues&lt;T&gt;, which returns every
    /// value stored under a repeated key, is absent, although Add here keeps duplicate keys.
    /// </summary>
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        int Count { get; }
        IEnumerable<string> Keys { get; }
        object this[string key] { get; }
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : INavigationParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters() { }

        /// <summary>Reads a query such as "?a=1&amp;b=2" (values unescaped).</summary>
        public NavigationParameters(string query)
        {
            foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                Add(Uri.UnescapeDataString(kv[0]), kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : null);
            }
        }

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));
        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);
        public int Count => _entries.Count;
        public IEnumerable<string> Keys => _entries.Select(e => e.Key);
        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var e in _entries.Where(e => e.Key == key))
            {
                if (e.Value is T typed) { value = typed; return true; }
                if (e.Value == null) { value = default; return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null; }
                if (Convert(e.Value, out value)) return true;
            }
            value = default;
            return false;
        }

        private static bool Convert<T>(object source, out T value)
        {
            value = default;
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum) value = (T)Enum.Parse(target, source.ToString(), true);
                else if (source is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    value = (T)System.Convert.ChangeType(source, target, System.Globalization.CultureInfo.InvariantCulture);
                else return false;
                return true;
            }
            catch (Exception) { return false; }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Only Success is exposed; the library's result also has an Exception property that carries
    /// the reason for a failure.
    /// </summary>
    public interface INavigationResult
    {
        bool Success { get; }
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware { }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface IInitializeAsync
    {
        Task InitializeAsync(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    /// <summary>
    /// Navigation here is only by string name; the library's interface also has overloads that
    /// navigate by Uri.
    /// </summary>
    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }
}

namespace Prism.AppModel
{
    public interface IPageLifecycleAware
    {
        void OnAppearing();
        void OnDisappearing();
    }
}
