/*
 * A stored media record: id, name, media and file type codes, path and URL, with the create and
 * update dates kept as strings.
 */
namespace TalroNor.CORE.Models.MyProfile
{
   public class UpdateProfileDTO
    {
        public string createDate { get; set; }
        public string fileTypeCode { get; set; }
        public int id { get; set; }
        public string mediaType { get; set; }
        public string name { get; set; }
        public string path { get; set; }
        public string updateDate { get; set; }
        public string url { get; set; }
    }
}
