/*
 * Holds one string key, AppTrackingEnabled, whose value nameof makes equal to its own name.
 */
namespace TalroNor.CORE.Commons
{
    public static class AppTrackingTransparencyKeys
    {
        public const string AppTrackingEnabled = nameof(AppTrackingEnabled);
    }
}
