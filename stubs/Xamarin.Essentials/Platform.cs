// Stand-in for Xamarin.Essentials' platform entry point: the host (the phone) calls Init with the
// installed app's identity, as an Android head calls Platform.Init; the device folder holds state.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        internal static string Name = "", Version = "1.0", Build = "1";

        public static void Init(string appName, string versionString, string buildString)
        {
            Name = appName; Version = versionString; Build = buildString;
            VersionTracking.Track();
        }

        public static string DeviceFolder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("TALRONOR_DEVICE");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".talronor-device");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>A small string map kept as a JSON file in the device folder.</summary>
        internal class Store
        {
            private readonly string _file;
            public Store(string name) { _file = name; }
            private string Path => System.IO.Path.Combine(DeviceFolder, _file);

            public Dictionary<string, string> Load()
            {
                lock (this)
                    return File.Exists(Path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
            }

            public void Change(Action<Dictionary<string, string>> change)
            {
                lock (this)
                {
                    var map = Load();
                    change(map);
                    File.WriteAllText(Path, JsonConvert.SerializeObject(map, Formatting.Indented));
                }
            }
        }

        internal static void Report(string line) => Console.WriteLine(">> " + line);
    }
}
