// The Android head's part, played on this machine: it sets Xamarin.Forms' platform services, points
// the outside hosts at the backend stand-in, creates the App and sends it Start; then it delivers
// one command at a time and shows the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalroNor.Host
{
    public partial class HostApp
    {
        public UiThread Ui { get; private set; }
        public Screen Screen { get; } = new Screen();
        public string BackendUrl { get; private set; }
        public string DeviceFolder { get; private set; }
        public App App { get; private set; }

        private readonly List<string> _deviceLines = new List<string>();
        private List<Page> _shown = new List<Page>();

        public static HostApp Start(string backendUrl, string deviceFolder = null)
        {
            var host = new HostApp { BackendUrl = backendUrl.TrimEnd('/') };
            host.DeviceFolder = deviceFolder ?? Environment.GetEnvironmentVariable("TALRONOR_DEVICE")
                                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".talronor-device");
            // The app keeps its files (the SQLite database) in its personal folder: the device folder.
            Directory.CreateDirectory(Path.Combine(host.DeviceFolder, "Documents"));
            Environment.SetEnvironmentVariable("TALRONOR_DEVICE", host.DeviceFolder);
            Environment.SetEnvironmentVariable("HOME", host.DeviceFolder);
            Console.SetOut(new DeviceLog(host));

            ZalteRio.Commons.Api.BASE_URL = host.BackendUrl;
            TalroNor.CORE.Commons.PushwooshApi.BASE_URL = host.BackendUrl + "/pushwoosh";
            Contentful.Core.ContentfulClient.BaseUrl = host.BackendUrl + "/contentful";
            ZalteRio.Commons.Api.FindYourSpecialist.GOOGLE_MAPS_BASE_URL = host.BackendUrl + "/google-maps";
            ZalteRio.Commons.Api.PurchaseCerts.BUY_CERTIFICATES_BASE_URL = host.BackendUrl;
            Xamarin.Essentials.Geocoding.ServiceUrl = host.BackendUrl + "/google-maps/maps/api/geocode/json";
            TalroNor.Services.ExternalAuthenticationService.GoogleAccountsUrl = host.BackendUrl + "/google-accounts";
            TalroNor.Services.ExternalAuthenticationService.GoogleOAuth2Url = host.BackendUrl + "/google-oauth2";
            TalroNor.Services.ExternalAuthenticationService.GoogleApisUrl = host.BackendUrl + "/google-apis";
            TalroNor.Services.ExternalAuthenticationService.FacebookGraphUrl = host.BackendUrl + "/facebook-graph";
            TalroNor.Services.AppleOAuth2Authenticator.AppleIdUrl = host.BackendUrl + "/apple";
            TalroNor.Services.WebAppleSignInService.SignInCallbackUrl = host.BackendUrl + "/apple-callback/signin_callback";

            // An exception thrown on the UI thread is only noted and shown with the next screen,
            // and the app keeps running; on a phone an unhandled exception ends the app.
            host.Ui = new UiThread { Crashed = ex => host._deviceLines.Add("! the app crashed: " + ex) };
            host.Ui.WaitingForUser = () => host.Screen.DialogOpen || PopupNavigation.Instance.PopupStack.Count > 0;
            Device.PlatformServices = new PlatformServices(host.Ui);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DeviceServices.Register();
            PopupNavigation.Instance.PopAllAsync().Wait();
            Xamarin.Essentials.Platform.Init("TalroNor", "1.0.0", "1");

            MessagingCenter.Subscribe<Page, AlertArguments>(host, Page.AlertSignalName, (p, a) => host.Screen.Alerts.Add(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(host, Page.ActionSheetSignalName, (p, a) => host.Screen.Sheets.Add(a));
            PageNavigationService.NavigationFailed += (name, ex) => host._deviceLines.Add($"! navigation to {name} failed: {ex.Message}");
            Acr.UserDialogs.UserDialogs.Instance.ToastShown += host.Screen.Toasts.Add;

            var baseline = host.Ui.Outstanding;
            host.Ui.Invoke(() =>
            {
                host.App = new App();
                host.App.SendStart();
            });
            host.Settle(baseline);
            return host;
        }

        public void Stop()
        {
            Acr.UserDialogs.UserDialogs.Instance.ToastShown -= Screen.Toasts.Add;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        /// <summary>Lets the app settle, then plays the platform: pages on screen are enabled (which
        /// delivers their pending alerts) and get their appearing and disappearing calls.</summary>
        private void Settle(int baseline)
        {
            // Stops after ten rounds even if pages keep appearing or going away, leaving them as
            // they are; on a phone the renderers send these calls as pages are shown, with no such
            // limit.
            for (var round = 0; round < 10; round++)
            {
                Ui.WaitIdle(baseline);
                var changed = false;
                Ui.Invoke(() =>
                {
                    var shown = Screen.ShownPages().ToList();
                    foreach (var gone in _shown.Where(p => !shown.Contains(p)).Reverse()) { gone.SendDisappearing(); changed = true; }
                    foreach (var page in shown.Where(p => !_shown.Contains(p)))
                    {
                        // IsPlatformEnabled is set here by hand, where on Android the page's
                        // renderer sets it when the page is attached.
                        page.IsPlatformEnabled = true;
                        page.SendAppearing();
                        changed = true;
                    }
                    _shown = shown;
                });
                if (!changed) return;
            }
        }

        /// <summary>Runs one command line and returns what the screen shows after it.</summary>
        public string Run(string line)
        {
            line = line.Trim();
            var i = line.IndexOf(' ');
            var verb = i < 0 ? line : line.Substring(0, i);
            var arg = i < 0 ? "" : line.Substring(i + 1).Trim();
            var output = new StringBuilder();
            if (verb == "outbox")
                return Outbox().TrimEnd() + Environment.NewLine;
            var baseline = Ui.Outstanding;
            string error = null;
            Ui.Invoke(() =>
            {
                try { error = Execute(verb, arg); }
                catch (Exception ex) { error = ex.Message; }
            });
            Settle(baseline);
            lock (_deviceLines)
            {
                foreach (var l in _deviceLines) output.AppendLine(l);
                _deviceLines.Clear();
            }
            if (error != null) output.AppendLine("! " + error);
            Ui.Invoke(() => output.Append(Screen.Render()));
            return output.ToString();
        }

        /// <summary>The phone's log: the app's console output goes to log.txt in the device folder;
        /// lines starting with "&gt;&gt; " (what the device opens) are shown with the next screen.</summary>
        private class DeviceLog : TextWriter
        {
            private readonly HostApp _host;
            private readonly StringBuilder _line = new StringBuilder();
            public DeviceLog(HostApp host) { _host = host; }
            public override Encoding Encoding => Encoding.UTF8;

            public override void Write(char value)
            {
                lock (_line)
                {
                    if (value != '\n') { _line.Append(value); return; }
                    var text = _line.ToString().TrimEnd('\r');
                    _line.Clear();
                    if (text.StartsWith(">> ")) lock (_host._deviceLines) _host._deviceLines.Add(text);
                    else File.AppendAllText(Path.Combine(_host.DeviceFolder, "log.txt"), text + "\n");
                }
            }
        }
    }
}
