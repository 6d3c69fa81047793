/*
 * Lists camelCase field names that error data can name, plus one code. Several pairs sit close
 * together, such as Email and EmailAddress, Phone and MobilePhone, and DOBData and DOBDate, so use
 * the exact one the data carries.
 */
namespace TalroNor.CORE.Commons
{
    public static class ErrorFieldValues
    {
        public const string FirstName = "firstName";
        public const string LastName = "lastName";
        public const string ZipCode = "zipCode";
        public const string Gender = "gender";
        public const string DOBData = "dobData";
        public const string DOBDate = "dobDate";
        public const string MobilePhone = "mobilePhone";
        public const string Phone = "phone";
        public const string AuthorizeSms = "authorizeSms";
        public const string EmailAddress = "emailAddress";
        public const string Email = "email";
        public const string Enrollment = "enrollment";

        public const string OTP = "otp";

        /// <summary>
        /// Reuses ErrorFieldCodes.Invalid, so its value is "INVALID" and follows any change to that
        /// constant.
        /// </summary>
        public const string InvalidCode = Commons.ErrorFieldCodes.Invalid;
    }
}
