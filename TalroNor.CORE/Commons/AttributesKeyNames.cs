/*
 * Names attribute keys as string constants that other code reuses.
 */
namespace TalroNor.CORE.Commons
{
    public static class AttributesKeyNames
    {
        public const string DOB = nameof(DOB);
        public const string Gender = nameof(Gender);
        /// <summary>
        /// Unlike DOB and Gender, which nameof sets to their own names, the other keys use explicit
        /// text, and this one uses mixed case.
        /// </summary>
        public const string AuthorizeSMS = "Authorize_SMS";
        public const string RegistrationSource = "REGISTRATION_SOURCE";
        public const string ProfileVerified = "PROFILE_VERIFIED";
        public const string ReferralCode = "REFERRAL_CODE";
    }
}
