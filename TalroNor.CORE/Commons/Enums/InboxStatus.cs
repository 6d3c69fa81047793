namespace TalroNor.CORE.Commons.Enums
{
    /// <summary>
    /// Status of an inbox message, as Pushwoosh and the local store keep it.
    /// </summary>
    public enum InboxStatus
    {
        Unread = 1,
        Read = 2,
        Deleted = 3
    }
}
