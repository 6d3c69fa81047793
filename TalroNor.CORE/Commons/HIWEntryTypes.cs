/*
 * Holds the two HIW entry type strings, card and section.
 */
namespace TalroNor.CORE.Commons
{
    public static class HIWEntryTypes
    {
        public const string Card = "card";
        public const string Section = "section";
    }
}
