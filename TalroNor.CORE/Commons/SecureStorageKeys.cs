/*
 * Lists the keys under which values are kept in secure storage, covering tokens, ids, credentials,
 * biometrics settings and social sign-in data.
 */
namespace TalroNor.CORE.Commons
{
    public static class SecureStorageKeys
    {
        public const string StartDate = "startDate";
        public const string EndDate = "endDate";
        /// <summary>
        /// Holds the same string as SocialMediaTokenRevoke, so both members name one storage entry
        /// and a write through either replaces the other's value.
        /// </summary>
        public const string AccessTokenGoogle = "SocialMediaTokenRevoke";
        public const string AuthToken = "authToken";
        public const string AbandonAuthToken = "abandonAuthToken";
        public const string OAuthToken = "oAuthToken";
        public const string ResetToken = "resetToken";
        public const string PaxId = "paxId";
        /// <summary>
        /// nameof makes these "User" and "Password", capitalized, while NewPassword is lower camel.
        /// </summary>
        public const string User = nameof(User);
        public const string Password = nameof(Password);
        public const string NewPassword = "newPassword";
        public const string ReferralCode = "referralCode";
        public const string Operations = "operations";
        public const string ProgramId = "programId";
        public const string EnableBiometrics = "enableBiometrics";
        public const string BiometricsUser = "biometricsUser";
        public const string BiometricsPassword = "biometricsPassword";

        //Social Media Helpers
        public const string InactiveSocialNetwork = "InactiveSocialNetwork";
        /// <summary>
        /// Shares its value with AccessTokenGoogle above.
        /// </summary>
        public const string SocialMediaTokenRevoke = "SocialMediaTokenRevoke";
        public const string SocialNetwork = "SocialNetwork";
        public const string SMFirstName = "SMFirstName";
        public const string SMLastName = "SMLastName";
        public const string SMEmail = "SMEmail";
        public const string SMBirthday = "SMBirthday";
        public const string Fingerprint = "fingerprint";
    }

}
