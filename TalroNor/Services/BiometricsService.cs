/*
 * Offers fingerprint login through a yes/no dialog, runs the plugin's fingerprint check, and keeps
 * an opt-in flag and the credentials in SecureStorage. SaveCredentials sets the flag to true along
 * with the user and password, while ToggleBiometricLogin changes only the flag. UpdatePassword and
 * UserHasBiometricsEnabled read the flag with bool.TryParse, so a missing or unparsable value
 * counts as disabled. The storage methods send exceptions to AnalyticsSender and do not throw, but
 * the two prompt methods let failures reach the caller.
 */
namespace TalroNor.Services
{
    using Plugin.Fingerprint.Abstractions;
    using Plugin.Fingerprint;
    using Xamarin.Essentials;
    using System;
    using TalroNor.Interfaces;
    using System.Threading.Tasks;
    using ZalteRio.Models.RequestObjects;
    using TalroNor.Resources;
    using TalroNor.Helpers;
    using Prism.Services;

    /// <summary>
    /// Prompts for fingerprint login and keeps its flag and credentials in SecureStorage under
    /// "enableBiometrics", "biometricsUser" and "biometricsPassword".
    /// </summary>
    public class BiometricsService : IBiometricsService
    {
        #region Properties

        private IPageDialogService _pageDialogService { get; set; }

        #endregion Properties

        #region Conctructor

        public BiometricsService(IPageDialogService pageDialogService)
        {
            _pageDialogService = pageDialogService;
        }

        #endregion Conctructor

        #region Public implementation

        /// <summary>
        /// Returns true when the user taps the first button (the upper-cased Yes text) and false
        /// for No.
        /// </summary>
        public async Task<bool> OfferBiometricLogin()
        {
            string Title = AppInfo.Name;
            string ResponseOne = TextResources.Yes.ToUpper();
            string ResponseTwo = TextResources.No.ToUpper();
            var result = await _pageDialogService.DisplayAlertAsync(Title, TextResources.Biometrics_Description, ResponseOne, ResponseTwo);
            return result;
        }

        public async Task<bool> RequestBiometrics()
        {
            string MyTitle = AppInfo.Name;
            string reason = TextResources.Biometrics_RequestReason;
            var conf = new AuthenticationRequestConfiguration(MyTitle, reason);

            // This call is not wrapped in try/catch, so plugin exceptions go to the caller.
            var result = await CrossFingerprint.Current.AuthenticateAsync(conf);

            if (!result.Authenticated)
            {
                string title = TextResources.Biometrics_Error_Title;
                string message = result.ErrorMessage;
                string accept = TextResources.Ok.ToUpper();

                // Denied replaces the plugin message with a localized one, so the "nofingerprint"
                // check below only sees non-denied errors.
                if (result.Status == FingerprintAuthenticationResultStatus.Denied)
                {
                    message = TextResources.Biometrics_Error_Denied;
                }
                // A missing fingerprint silently clears the stored biometric data and shows no
                // alert; a null ErrorMessage falls through to the alert.
                if (message?.ToLower() == "nofingerprint")
                {
                    RemoveBiometricsData();
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync(title, message, accept);
                }
            }

            // On a "nofingerprint" failure the stored flag and credentials are already gone when
            // false is returned, so a later UserHasBiometricsEnabled reports false.
            return result.Authenticated;
        }

        public async Task SaveCredentials(string user, string password)
        {
            try
            {
                // The flag is written before the credentials, so if a later write throws, the flag
                // can read enabled while the user or password is missing or left from an earlier
                // save.
                await SecureStorage.SetAsync("enableBiometrics", true.ToString());
                await SecureStorage.SetAsync("biometricsUser", user);
                await SecureStorage.SetAsync("biometricsPassword", password);
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// The stored password is updated only when biometrics is enabled, so no credentials get
        /// saved for a user who never opted in.
        /// </summary>
        public async Task UpdatePassword(string newPassword)
        {
            try
            {
                var biometricsIsEnabled = await SecureStorage.GetAsync("enableBiometrics");

                // bool.TryParse ignores case, so the "True" written by true.ToString() parses as
                // true; null leaves false.
                bool.TryParse(biometricsIsEnabled, out bool enableBiometrics);

                if (enableBiometrics)
                {
                    await SecureStorage.SetAsync("biometricsPassword", newPassword);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        /// <summary>
        /// Always returns an object; fields are null when not stored or when reading fails.
        /// </summary>
        public async Task<UserLoginCredentials> GetCredentials()
        {
            // The object is created before the try block, so the caller never gets null even when
            // the reads throw.
            var credentials = new UserLoginCredentials();
            try
            {
                credentials.userName = await SecureStorage.GetAsync("biometricsUser");
                credentials.password = await SecureStorage.GetAsync("biometricsPassword");
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
            return credentials;
        }

        public void RemoveBiometricsData()
        {
            try
            {
                // Clearing all three keys makes UserHasBiometricsEnabled return false and
                // GetCredentials return null fields.
                SecureStorage.Remove("enableBiometrics");
                SecureStorage.Remove("biometricsUser");
                SecureStorage.Remove("biometricsPassword");
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        public async Task ToggleBiometricLogin(bool isEnabled)
        {
            try
            {
                // Only the flag changes. Disabling keeps the stored user and password, so enabling
                // again through this method reuses them.
                await SecureStorage.SetAsync("enableBiometrics", isEnabled.ToString());
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        public async Task<bool> UserHasBiometricsEnabled()
        {
            // Starts as false so that a storage read failure is reported as not enabled.
            bool biometricsEnabled = false;
            try
            {
                var enableBiometrics = await SecureStorage.GetAsync("enableBiometrics");
                bool.TryParse(enableBiometrics, out biometricsEnabled);
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
            return biometricsEnabled;
        }

        #endregion Public implementation
    }
}
