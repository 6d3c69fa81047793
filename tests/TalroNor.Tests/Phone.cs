using System.IO;
using System.Linq;
using System.Reflection;
using TalroNor.Backend;
using TalroNor.Host;

namespace TalroNor.Tests
{
    /// <summary>
    /// The backend stand-in, started once in-process on a free loopback port, and a phone: the app
    /// started through the host's platform code with its own RegisterTypes, driven by host commands.
    /// </summary>
    public static class Phone
    {
        private static Store _store;
        private static string _backend;

        public static Store Server { get { Start(); return _store; } }

        private static string Start()
        {
            lock (typeof(Phone))
            {
                if (_backend != null) return _backend;
                var app = TalroNor.Backend.Server.Build("http://127.0.0.1:0", null, out _store);
                app.StartAsync().GetAwaiter().GetResult();
                return _backend = app.Urls.First();
            }
        }

        /// <summary>Starts the app on a new phone (a fresh device folder; the app's static caches of
        /// its database path and participant, which a new process would not have, cleared).</summary>
        public static HostApp Open()
        {
            foreach (var field in new[] { "_paxId", "_databasePath" })
                typeof(TalroNor.SQLite.Utils).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return HostApp.Start(Start(), Directory.CreateTempSubdirectory("talronor-phone-").FullName);
        }
    }
}
