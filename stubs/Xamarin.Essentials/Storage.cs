// Stand-in for Xamarin.Essentials' SecureStorage, Preferences and VersionTracking, kept in the device folder.
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly Platform.Store Store = new Platform.Store("securestorage.json");

        public static Task<string> GetAsync(string key)
            => Task.FromResult(Store.Load().TryGetValue(key, out var v) ? v : null);

        public static Task SetAsync(string key, string value)
        {
            Store.Change(m => m[key] = value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var removed = false;
            Store.Change(m => removed = m.Remove(key));
            return removed;
        }

        public static void RemoveAll() => Store.Change(m => m.Clear());
    }

    public static class Preferences
    {
        private static readonly Platform.Store Store = new Platform.Store("preferences.json");

        public static void Set(string key, bool value) => Store.Change(m => m[key] = value.ToString());
        public static void Set(string key, string value) => Store.Change(m => m[key] = value);

        public static bool Get(string key, bool defaultValue)
            => Store.Load().TryGetValue(key, out var v) && bool.TryParse(v, out var b) ? b : defaultValue;

        public static string Get(string key, string defaultValue)
            => Store.Load().TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class VersionTracking
    {
        private static readonly Platform.Store Store = new Platform.Store("versions.json");
        private static bool? _firstEver, _firstForBuild;

        /// <summary>Records this launch's build; the answers describe the state before it.</summary>
        internal static void Track()
        {
            var seen = Store.Load();
            _firstEver = seen.Count == 0;
            _firstForBuild = !seen.Keys.Contains(Platform.Build);
            Store.Change(m => m[Platform.Build] = Platform.Version);
        }

        public static bool IsFirstLaunchEver { get { if (_firstEver == null) Track(); return _firstEver.Value; } }
        public static bool IsFirstLaunchForCurrentBuild { get { if (_firstForBuild == null) Track(); return _firstForBuild.Value; } }
    }
}
