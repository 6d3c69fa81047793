/*
 * Inbox reply. A status code and message wrap a Response that holds the message list, a next
 * value, the deleted ids and a new_inbox count.
 */
using System.Collections.Generic;
namespace TalroNor.CORE.Models.Pushwoosh.Response
{
    public class InboxResponse
    {
        public int status_code { get; set; }
        public string status_message { get; set; }
        public Response response { get; set; }
    }

    public class Response
    {
        public List<Message> messages { get; set; }
        public string next { get; set; }
        public List<string> deleted { get; set; }
        public int new_inbox { get; set; }
    }
    public class Message
    {
        public string inbox_id { get; set; }
        public string rt { get; set; }
        /// <summary>
        /// send_date and order are strings, so sorting messages needs parsing by the caller.
        /// </summary>
        public string send_date { get; set; }
        public string order { get; set; }
        public string title { get; set; }
        public string text { get; set; }
        public int action_type { get; set; }
        public string action_params { get; set; }
        public string image { get; set; }
        public int status { get; set; }
        public string hash { get; set; }
    }
    public class ActionParams
    {
        public string rm { get; set; }
    }
}
