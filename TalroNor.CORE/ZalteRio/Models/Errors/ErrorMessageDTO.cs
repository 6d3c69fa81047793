/*
 * One error entry: the field it refers to, an error code and a message. step is typed object.
 */
namespace ZalteRio.Models.Errors
{
    public class ErrorMessageDTO
    {
        public string field { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public object step { get; set; }
    }

}
