// Stand-in for Microsoft.AppCenter.AppCenter: starts services and writes their lines to <device>/events.log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly HashSet<Type> started = new HashSet<Type>();

        // The app secret is not written out; a service that was not started drops its calls.
        public static void Start(string appSecret, params Type[] services)
        {
            lock (started) started.UnionWith(services);
            Log(null, "AppCenter.Start " + string.Join(", ", services.Select(s => s.Name)));
        }

        internal static void Log(Type service, string line)
        {
            lock (started)
            {
                if (service != null && !started.Contains(service)) return;
                File.AppendAllText(Path.Combine(Xamarin.Essentials.Platform.DeviceFolder, "events.log"),
                    DateTime.UtcNow.ToString("o") + " " + line.Replace("\r", " ").Replace("\n", " ") + Environment.NewLine);
            }
        }
    }
}
