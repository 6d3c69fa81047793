// Stand-in for Plugin.Fingerprint (CrossFingerprint and its types): the sensor answers as the host's <device>/host/finger says.
using System.IO;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static FingerprintImplementation Current { get; } = new FingerprintImplementation();
    }

    public class FingerprintImplementation
    {
        // The device has a sensor with an enrolled finger.
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication) => Task.FromResult(true);

        // The answer is consumed; with none, no matching finger was laid on the sensor.
        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration config)
        {
            var file = Path.Combine(Xamarin.Essentials.Platform.DeviceFolder, "host", "finger");
            var ok = File.Exists(file) && File.ReadAllText(file).Trim() == "yes";
            if (File.Exists(file)) File.Delete(file);
            return Task.FromResult(new FingerprintAuthenticationResult
            {
                Status = ok ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Denied,
                ErrorMessage = ok ? null : "Denied"
            });
        }
    }
}

namespace Plugin.Fingerprint.Abstractions
{
    public class AuthenticationRequestConfiguration
    {
        // The title and reason would show on the sensor's prompt, which the host does not draw.
        public AuthenticationRequestConfiguration(string title, string reason) { }
    }

    public enum FingerprintAuthenticationResultStatus { Succeeded, Denied }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public string ErrorMessage { get; set; }
    }
}
