/*
 * Holds the single Pushwoosh event name as a static read-only string.
 */
namespace TalroNor.CORE.Commons.Pushwoosh
{
    public static class PushwooshEventKeys
    {
        public static readonly string USER_MILESTONES = "User Milestones";
    }
}
