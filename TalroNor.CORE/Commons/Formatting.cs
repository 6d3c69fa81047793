using Newtonsoft.Json.Converters;
using System;

namespace TalroNor.CORE.Commons
{
    /// <summary>
    /// This static class is meant to store all the relevant formatting constants
    /// This constants are meant to be used anytime and anywhere that formatting is needed
    /// </summary>
    public static class Formatting
    {
        /// <summary>
        /// Set once, when the class is first used, to that day minus 100 years. It does not roll
        /// forward while the process runs.
        /// </summary>
        public static DateTime MinimumBirthdayDate = DateTime.Today.AddYears(-100);
        /// <summary>
        /// 'T' and 'Z' are quoted literals, so Z is written whatever the DateTime's kind. This
        /// format does no time zone conversion.
        /// </summary>
        public static IsoDateTimeConverter isoDateConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'" };

        public const string DateAsYearMonthDay = "yyyy-MM-dd";
        public const string DateAsMonthDayYear = "MM-dd-yyyy";
        /// <summary>
        /// Gives the same text as isoDateConverter's format, because neither T nor Z is a format
        /// specifier.
        /// </summary>
        public const string IsoDateFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";
        public const string DateAsYearMonthDayTraditional = "yyyy/MM/dd";
        public const string DateAsMonthDayYearTraditional = "MM/dd/yyyy";
        public const string DateAsMonthDayYearWide = "MM / dd / yyyy";
        /// <summary>
        /// Laid out to match DateAsMonthDayYearWide, with dashes in place of digits.
        /// </summary>
        public const string Empty = "-- / -- / ----";

        public const string STRING_WHITESPACE = " ";
        public const char CHAR_WHITESPACE = ' ';
        public const char CHAR_COMMA = ',';
        public const string DOUBLE_QUOTES = @"""";
        public const char CHAR_OPENING_CURLY_BRACKET = '{';
        public const char CHAR_CLOSING_CURLY_BRACKET = '}';
        public const string JPG_IMAGE_FORMAT = ".jpg";

        public const string AspireTitleCase = "Aspire";
    }
}
