// Stand-in for Xamarin.Essentials' device information and launchers: the host is an Android phone;
// what it would open is written to the host's output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public sealed class DevicePlatform
    {
        public static DevicePlatform Android { get; } = new DevicePlatform();
        public static DevicePlatform iOS { get; } = new DevicePlatform();
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density) { Width = width; Height = height; Density = density; }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Fixed values; Xamarin.Essentials reports the actual screen, which changes with rotation.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.75);
    }

    public static class AppInfo
    {
        public static string Name => Platform.Name;
        public static string VersionString => Platform.Version;
        public static string BuildString => Platform.Build;
    }

    public static class Launcher
    {
        /// <summary>
        /// Only these schemes count as openable, whatever is installed; the real CanOpenAsync asks
        /// the platform whether some app handles the address.
        /// </summary>
        private static readonly string[] Schemes = { "http", "https", "mailto", "tel", "sms", "geo" };

        public static Task<bool> CanOpenAsync(string uri)
            => Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out var u) && Array.IndexOf(Schemes, u.Scheme) >= 0);

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Platform.Report("Open: " + uri.OriginalString);
            return Task.CompletedTask;
        }

        public static async Task<bool> TryOpenAsync(string uri)
        {
            if (!await CanOpenAsync(uri)) return false;
            await OpenAsync(uri);
            return true;
        }
    }

    public static class PhoneDialer
    {
        /// <summary>
        /// A null or blank number is written as it is; Xamarin.Essentials throws an
        /// ArgumentNullException for it.
        /// </summary>
        public static void Open(string number) => Platform.Report("Dial: " + number);
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public static class Geocoding
    {
        /// <summary>The geocoding service the phone's geocoder asks (Google's, on Android); the host
        /// points it at the backend stand-in.</summary>
        public static string ServiceUrl = "https://maps.googleapis.com/maps/api/geocode/json";

        public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                var json = Newtonsoft.Json.Linq.JObject.Parse(await client.GetStringAsync($"{ServiceUrl}?address={Uri.EscapeDataString(address)}&key=device"));
                return json["results"].Select(r => new Location((double)r["geometry"]["location"]["lat"], (double)r["geometry"]["location"]["lng"])).ToList();
            }
        }
    }

    /// <summary>
    /// Only two statuses exist here; Xamarin.Essentials also has Denied, Disabled and Restricted.
    /// </summary>
    public enum PermissionStatus { Unknown, Granted }

    public class WebAuthenticatorResult
    {
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public static class WebAuthenticator
    {
        /// <summary>The browser: the provider's page (its address names the provider) is signed in to
        /// with the account the host names in host/identity ("google EMAIL FIRST LAST [BIRTHDAY]";
        /// used once), and followed until it sends the browser to the callback, whose query and
        /// fragment are the result. With no account there for this provider the user closes the window.</summary>
        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            Platform.Report("Sign-in: " + url.AbsoluteUri);
            var file = System.IO.Path.Combine(Platform.DeviceFolder, "host", "identity");
            var id = (System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file).Trim() : "").Split(' ').Concat(new[] { "", "", "", "" }).ToArray();
            if (id[0] != "") System.IO.File.Delete(file);
            Uri back = null;
            if (id[1] != "" && url.AbsoluteUri.IndexOf(id[0], StringComparison.OrdinalIgnoreCase) >= 0)
                using (var client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
                    for (back = new Uri(url.AbsoluteUri + string.Concat(new[] { "login_hint", "given_name", "family_name", "birthdate" }
                        .Select((name, i) => $"&{name}={Uri.EscapeDataString(id[i + 1])}"))); back?.Scheme.StartsWith("http") == true;)
                        back = (await client.GetAsync(back)).Headers.Location;
            if (back == null || back.Scheme != callbackUrl.Scheme)
                throw new TaskCanceledException("The sign-in window was closed.");
            var result = new WebAuthenticatorResult();
            foreach (var pair in (back.Query.TrimStart('?') + "&" + back.Fragment.TrimStart('#')).Split('&').Where(p => p.Contains("=")))
                result.Properties[Uri.UnescapeDataString(pair.Substring(0, pair.IndexOf('=')))] = Uri.UnescapeDataString(pair.Substring(pair.IndexOf('=') + 1).Replace('+', ' '));
            return result;
        }
    }
}

namespace Xamarin.Essentials
{
    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        /// <summary>The share sheet: what would be shared is written to the host's output.</summary>
        public static System.Threading.Tasks.Task RequestAsync(ShareTextRequest request)
        {
            // A request with neither Text nor Uri still writes a line, and Title is dropped;
            // Xamarin.Essentials throws an ArgumentException when both Text and Uri are empty.
            Platform.Report("Share: " + string.Join(" ", new[] { request.Subject, request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s))));
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
