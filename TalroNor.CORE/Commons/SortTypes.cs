/*
 * Holds sort strings: desc and startDate, the latter equal to SecureStorageKeys.StartDate.
 */
namespace TalroNor.CORE.Commons
{
    public static class SortTypes
    {
        public const string Desc = "desc";
        public const string StartDate = "startDate";
    }
}
