// What the Android head gives Xamarin.Forms: platform services (the UI thread, timers, named sizes,
// the ticker for animations), device information and system resources.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalroNor.Host
{
    public class PlatformServices : IPlatformServices
    {
        private readonly UiThread _ui;
        public PlatformServices(UiThread ui) { _ui = ui; }

        public bool IsInvokeRequired => !_ui.IsCurrent;
        /// <summary>
        /// Always Light, unlike Android, which follows the phone's dark or light setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => _ui.Enqueue(action);
        public Ticker CreateTicker() => new HostTicker(_ui);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Body: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 26;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default, where Android resolves the named color.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        /// <summary>
        /// Nothing opens: the URI is only logged as a "&gt;&gt; " line, which the host shows with
        /// the next screen.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine(">> Open: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _ui.Enqueue(() =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Only logged; the app keeps running, unlike Android, which finishes its activity.
        /// </summary>
        public void QuitApplication() => Console.WriteLine(">> The app closed itself.");
        /// <summary>
        /// Every view measures zero by zero, where Android measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>Animation frames every 16 ms on the UI thread.</summary>
    public class HostTicker : Ticker
    {
        private readonly UiThread _ui;
        private Timer _timer;
        public HostTicker(UiThread ui) { _ui = ui; }

        protected override void EnableTimer()
            => _timer = new Timer(_ => _ui.Enqueue(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>The app's private storage (Xamarin.Forms keeps its image cache there).</summary>
    public class AppStorage : IIsolatedStorageFile
    {
        private static string Full(string path)
            => Path.Combine(Environment.GetEnvironmentVariable("TALRONOR_DEVICE") ?? Path.GetTempPath(), "appstorage", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    public class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);
        public override Size ScaledScreenSize => new Size(392.7, 850.9);
        public override double ScalingFactor => 2.75;
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
