// Device stand-ins for what only a platform head implements around the rate and update prompts:
// the store's review prompt (IRateService), written to the host's output, and Firebase Remote
// Config (IFirebaseRemoteConfigService), whose values are the "key value" lines the host keeps in
// <device>/host/remote-config (read on each call, as if fetched and activated at start).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TalroNor.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(TalroNor.Host.RateService))]
[assembly: Dependency(typeof(TalroNor.Host.RemoteConfig))]

namespace TalroNor.Host
{
    public class RateService : IRateService
    {
        public void InvokeRate() => Console.WriteLine(">> Rate: the app store's review prompt");
    }

    public class RemoteConfig : IFirebaseRemoteConfigService
    {
        public Task FetchAndActivateAsync() => Task.CompletedTask;

        /// <summary>A key the host has not set has the type's default value.</summary>
        public Task<T> GetAsync<T>(string key)
        {
            var file = Path.Combine(Xamarin.Essentials.Platform.DeviceFolder, "host", "remote-config");
            var value = (File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                .Select(line => line.Trim().Split(new[] { ' ' }, 2)).Where(kv => kv.Length == 2 && kv[0] == key)
                .Select(kv => kv[1].Trim()).LastOrDefault();
            return Task.FromResult(value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T)));
        }
    }
}
