/*
 * Returns the label for the device's biometric option, or an empty string when CrossFingerprint
 * reports none available. Android always gets a fixed fingerprint label, and other platforms ask a
 * platform service for theirs.
 */
using System.Threading.Tasks;
using TalroNor.ViewModels;
using Plugin.Fingerprint;
using Xamarin.Essentials;
using TalroNor.Dependencies;
using Prism.Services;

namespace TalroNor.Helpers
{
    public static class SystemSpecifications
    {
        public static async Task<string> GetBiometricTypeText()
        {
            string _biometricsText = string.Empty;
            var isFingerprintAvailable = await CrossFingerprint.Current.IsAvailableAsync(false);

            if (isFingerprintAvailable)
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    _biometricsText = "Enable Fingerprint"; // fingerprint only for Android
                }
                else
                {
                    // On non-Android platforms, the label comes from the ILocalAuthHelper
                    // registered with the DependencyService and is returned as given.
                    var localAuthHelper = Xamarin.Forms.DependencyService.Get<ILocalAuthHelper>();
                    _biometricsText = localAuthHelper.GetLocalAuthLabelText(); // Face ID or Touch ID for iOS
                }                 
            }

            return _biometricsText;
        }
    }    
}
