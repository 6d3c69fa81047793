/*
 * String helpers for casing, for stripping separator characters before integer parsing, for
 * removing line-break and markup tokens, for Unix time conversion and for taking the first
 * character. The deformat methods differ mainly in the value they return on failure: 0 for
 * DeformatToInteger, and -1 for DeformatStringValueToInt and for unparseable list entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalroNor.Helpers
{
    public static class Extensions
    {
        /// <summary>
        /// Splits on single spaces and drops empty pieces, so runs of spaces collapse: "  hELLO
        /// wORLD" becomes "Hello World".
        /// </summary>
        public static string ToTitleCase(this string value)
        {
            return string.Join(" ",
                value.Split(new[] {' '})
                    .Where(str => str.Length > 0)
                    .Select(str => str.Substring(0, 1).ToUpperInvariant() + str.Substring(1).ToLowerInvariant()));
        }

        public static int DeformatToInteger(this string formattedString, char[] charsToRemove)
        {
            if (string.IsNullOrEmpty(formattedString) || string.IsNullOrEmpty(charsToRemove.ToString()))
                return 0;

            // Every listed character is removed before parsing; for example, "1,234" with ','
            // becomes 1234, while anything still non-numeric gives 0.
            foreach (char character in charsToRemove)
                formattedString = formattedString.Replace(character.ToString(), string.Empty);

            if (!int.TryParse(formattedString, out int result))
                return 0;

            return result;
        }
        
        public static string RemoveStringTokens(this string originalString)
        {
            // Drops every carriage return and line feed, joining lines with no space, and every
            // "--".
            return originalString.Replace("\r\n", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("--", string.Empty);
        }
        
        public static string RemoveWebStringTokens(this string originalString)
        {
            return originalString.Replace("--", string.Empty)
                .Replace("<span style=\"font-size:12pt\">", "<span>")
                .Replace("<span style=\"font-family:&quot;Times New Roman&quot;,serif\">", "<span>")
                .Replace("<span style=\"font-family:&quot;HK Grotesk&quot;\">", "<span>");
        }

        public static List<int> DeformatStringValuesToIntList(this string formattedString, char[] charsToRemove)
        {
            var formattedStringList = new List<int>();
            if (string.IsNullOrEmpty(formattedString) || string.IsNullOrEmpty(charsToRemove.ToString()))
                return formattedStringList;

            // Each listed character becomes a space so that it acts as a separator: "{1, 2,x}"
            // with ',', ' ', '{' and '}' yields [1, 2, -1].
            foreach (char character in charsToRemove)
            {
                formattedString = formattedString.Replace(character.ToString(), " ");
            }

            var rearrangedFormattedStringList = formattedString.Split(' ');
            foreach (var rearrangedFormattedStringItem in rearrangedFormattedStringList)
            {
                if (string.IsNullOrEmpty(rearrangedFormattedStringItem))
                    continue;

                int result = int.TryParse(rearrangedFormattedStringItem, out int outResult) ? outResult : -1;
                formattedStringList.Add(result);
            }
            
            return formattedStringList;
        }
        
        public static int DeformatStringValueToInt(this string formattedString, char[] charsToRemove)
        {
            if (string.IsNullOrEmpty(formattedString) || string.IsNullOrEmpty(charsToRemove.ToString()))
                return -1;

            foreach (char character in charsToRemove)
                formattedString = formattedString.Replace(character.ToString(), string.Empty);

            if (!int.TryParse(formattedString, out int result))
                return -1;

            return result;
        }

        public static DateTime ConvertUnixTimetoDateTime(this string unixTime)
        {
            // The text is read as seconds since the Unix epoch, and a failed parse leaves 0, which
            // returns the epoch itself. The DateTime carries the UTC clock time with Unspecified
            // kind.
            long.TryParse(unixTime, out long milliseconds);
            return DateTimeOffset.FromUnixTimeSeconds(milliseconds).DateTime;
        }

        public static char ToChar(this string str)
        {
            // Returns the first character, or a space for null, empty or whitespace-only input.
            return string.IsNullOrWhiteSpace(str) || str.Length <= 0 ? ' ' : str.ToCharArray(0, 1)[0];
        }
    }
}
