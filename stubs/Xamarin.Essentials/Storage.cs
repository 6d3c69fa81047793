// Stand-in for Xamarin.Essentials' SecureStorage, Preferences and VersionTracking, kept in the device folder.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        /// <summary>
        /// Unlike Xamarin.Essentials, which encrypts values in the platform keystore or keychain,
        /// this stub keeps them as plain text in a JSON file in the device folder.
        /// </summary>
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

        public static bool Get(string key, bool defaultValue)
            => Store.Load().TryGetValue(key, out var v) && bool.TryParse(v, out var b) ? b : defaultValue;
    }

    public static class VersionTracking
    {
        private static readonly Platform.Store Store = new Platform.Store("versions.json");
        /// <summary>Records this launch's build (Platform.Init); the answers describe the state before it.</summary>
        internal static void Track()
        {
            var seen = Store.Load();
            IsFirstLaunchEver = seen.Count == 0;
            IsFirstLaunchForCurrentBuild = !seen.ContainsKey(Platform.Build);
            Store.Change(m => m[Platform.Build] = Platform.Version);
        }

        public static bool IsFirstLaunchEver { get; private set; }
        public static bool IsFirstLaunchForCurrentBuild { get; private set; }
    }
}
