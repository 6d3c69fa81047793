/*
 * Holds the two HIW key names, DocumentTitle and DocumentBody.
 */
namespace TalroNor.CORE.Commons
{
    public static class HIWKeyNames
    {
        public const string DocumentTitle = "DocumentTitle";
        public const string DocumentBody = "DocumentBody";
    }
}
