/*
 * Holds the two OTP method strings, email and phone.
 */
namespace TalroNor.CORE.Commons
{
    public static class OTPAuthMethodTypes
    {
        public const string Email = "email";
        public const string Phone = "phone";
    }
}
