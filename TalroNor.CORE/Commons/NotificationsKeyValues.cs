/*
 * Holds default notification channel settings and the keys for title and message.
 */
namespace TalroNor.CORE.Commons
{
    public static class NotificationsKeyValues
    {
        /// <summary>
        /// The id "default" is separate from the display name and description below.
        /// </summary>
        public const string DefaultChannelId = "default";
        public const string DefaultChannelName = "TalroNor";
        public const string DefaultChannelDescription = "TalroNor channel for notifications.";
        public const string DefaultTitleKey = "title";
        public const string DefaultMessageKey = "message";
    }
}
