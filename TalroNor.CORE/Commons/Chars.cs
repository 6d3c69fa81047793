/*
 * Collects single-character constants so other code can reuse them by name.
 */
namespace TalroNor.CORE.Commons
{
    public static class Chars
    {
        /// <summary>
        /// At, Asterisk and WhitespaceChar are char constants; every other member is a
        /// one-character string.
        /// </summary>
        public const char At = '@';
        public const char Asterisk = '*';
        public const char WhitespaceChar = ' ';
        public const string ChevronRight = "〉";
        public const string Colon = ":";
        public const string Comma = ",";
        public const string Dot = ".";
        public const string EqualsSign = "=";
        public const string Exclamation = "!";
        public const string Hyphen = "-";
        public const string Slash = "/";
        public const string Tilde = "~";
        /// <summary>
        /// The same space as WhitespaceChar, but typed as string.
        /// </summary>
        public const string Whitespace = " ";
    }
}
