/*
 * Holds one content-managed value with its path, validity dates and create or update fields. The
 * dates are plain strings, so any parsing is up to the caller.
 */
namespace ZalteRio.Models.EarnPoints
{
    public class ContentManagedDTOResponse
    {
        public int contentManagedId { get; set; }
        public string createId { get; set; }
        public string fromDate { get; set; }
        public string path { get; set; }
        public string thruDate { get; set; }
        public string updateComment { get; set; }
        public string updateId { get; set; }
        public string updateStatusTypeCode { get; set; }
        public string value { get; set; }
    }
}
