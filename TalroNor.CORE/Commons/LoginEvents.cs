/*
 * Lists login event codes as upper-case strings with underscores.
 */
namespace TalroNor.CORE.Commons
{
    public static class LoginEvents
    {
        /// <summary>
        /// The value is "CHANGE_PW", shorter than the member name, so search by value when matching
        /// data.
        /// </summary>
        public const string ChangePassword = "CHANGE_PW";
        public const string FirstTimeLogin = "FIRST_TIME_LOGIN";
        public const string SelfEnrollment = "SELF_ENROLLMENT";
        public const string VerifyProfile = "VERIFY_PROFILE";
        public const string TermsAndConditions = "TERMS_AND_CONDITIONS";
        public const string WelcomeLoginEvent = "WELCOME_LOGIN_EVENT";
    }
}
