/*
 * Inbox status update wrapped under a request object. It identifies a message by inbox_code and
 * hash and the device by hwid and device_type; time and status are plain integers.
 */
namespace TalroNor.CORE.Models.Pushwoosh.Request
{
    public class InboxStatusRequest
    {
        public RequestInboxStatus request { get; set; }
    }

    public class RequestInboxStatus
    {
        public string application { get; set; }
        public string inbox_code { get; set; }
        public string hash { get; set; }
        public string hwid { get; set; }
        public int time { get; set; }
        public string userId { get; set; }
        public int status { get; set; }
        public int device_type { get; set; }
}
}
