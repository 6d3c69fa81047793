/*
 * Inbox fetch request: InboxRequest wraps a Request that carries application, userId, hwid,
 * last_code and a message count.
 */
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.Pushwoosh.Request
{
    public class InboxRequest
    {
        public Request request { get; set; }
    }

    public class Request
    {
        public string application { get; set; }
        public string userId { get; set; }
        public string hwid { get; set; }
        public string last_code { get; set; }
        public int count { get; set; }
    }

    
}
