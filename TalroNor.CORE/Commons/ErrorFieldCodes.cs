/*
 * Holds the two error codes, INVALID and NOT_FOUND, as strings.
 */
namespace TalroNor.CORE.Commons
{
    public static class ErrorFieldCodes
    {
        public const string Invalid = "INVALID";
        public const string NotFound = "NOT_FOUND";
    }
}
