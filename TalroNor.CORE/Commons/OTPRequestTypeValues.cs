/*
 * Holds the two OTP request types, login and registration.
 */
namespace TalroNor.CORE.Commons
{
    public static class OTPRequestTypeValues
    {
        public const string Login = "login";
        public const string Registration = "registration";
    }
}
