// Stand-in for Plugin.ExternalMaps (CrossExternalMaps, NavigationType): the maps app is a ">> Maps: Name (lat, lng)" line.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.ExternalMaps.Abstractions;

namespace Plugin.ExternalMaps
{
    public static class CrossExternalMaps
    {
        public static ExternalMapsImplementation Current { get; } = new ExternalMapsImplementation();
    }

    public class ExternalMapsImplementation
    {
        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default)
        {
            // Prints a line and returns true; the plugin opens the phone's maps app.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, ">> Maps: {0} ({1}, {2})", name, latitude, longitude));
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.ExternalMaps.Abstractions
{
    public enum NavigationType { Default }
}
