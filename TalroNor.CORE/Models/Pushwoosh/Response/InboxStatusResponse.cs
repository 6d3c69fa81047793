/*
 * Status code and message, with an untyped response body left unconverted.
 */
namespace TalroNor.CORE.Models.Pushwoosh.Response
{
    public class InboxStatusResponse
    {
        public int status_code { get; set; }
        public string status_message { get; set; }
        public object response { get; set; }
    }
}
