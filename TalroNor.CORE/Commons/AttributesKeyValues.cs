/*
 * Groups attribute value strings, with nested classes for country, pax type and phone type codes.
 */
namespace TalroNor.CORE.Commons
{
    public static class AttributesKeyValues
    {
        public const string Mobile = "MOBILE";
        public const string Mobile2FA = "MOBILE_2FA";

        public static class CountryCodes
        {
            /// <summary>
            /// nameof gives the value "US".
            /// </summary>
            public const string US = nameof(US);
        }

        public static class PaxTypeCodes
        {
            public const string Person = "PERSON";
        }

        public static class PhoneTypeCodes
        {
            public const string Home = "HOME";
        }
    }
}
