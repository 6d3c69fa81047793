/*
 * Holds two survey status strings, ALL and COMPLETE.
 */
namespace TalroNor.CORE.Commons
{
    public static class SurveyStatusValues
    {
        public const string All = "ALL";
        public const string Complete = "COMPLETE";
    }
}
