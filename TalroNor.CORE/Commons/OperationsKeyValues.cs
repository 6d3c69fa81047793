/*
 * Holds two operation codes, written with hyphens rather than underscores.
 */
namespace TalroNor.CORE.Commons
{
    public static class OperationsKeyValues
    {
        public const string PointsExtension = "POINTS-EXTENSION";
        public const string NoChangePassword = "NO-CHANGE-PWD";
    }

}
