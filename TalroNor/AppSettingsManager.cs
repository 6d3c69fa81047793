using System.IO;
using Newtonsoft.Json.Linq;

namespace TalroNor
{
    /// <summary>
    /// The app's settings, read once from appsettings.json (embedded in the app); a value is named
    /// by its path with ':' between sections, e.g. Settings["appCenter:appSecrets:android"].
    /// </summary>
    public class AppSettingsManager
    {
        private static AppSettingsManager _instance;
        private readonly JObject _settings;

        private AppSettingsManager()
        {
            using (var stream = typeof(AppSettingsManager).Assembly.GetManifestResourceStream("TalroNor.appsettings.json"))
            using (var reader = new StreamReader(stream))
                _settings = JObject.Parse(reader.ReadToEnd());
        }

        public static AppSettingsManager Settings => _instance ?? (_instance = new AppSettingsManager());

        public string this[string name] => _settings.SelectToken(name.Replace(':', '.'))?.ToString();
    }
}
