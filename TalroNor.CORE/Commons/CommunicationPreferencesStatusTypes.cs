/*
 * Holds the two communication preference statuses, OPT_IN and OPT_OUT.
 */
namespace TalroNor.CORE.Commons
{
    public static class CommunicationPreferencesStatusTypes
    {
        public const string OptIn = "OPT_IN";
        public const string OptOut = "OPT_OUT";
    }
}
