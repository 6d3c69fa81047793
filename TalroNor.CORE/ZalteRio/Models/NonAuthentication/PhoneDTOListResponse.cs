/*
 * Holds one phone record for a participant. phoneId and phoneExt are object, and preferred is a
 * string.
 */
namespace ZalteRio.Models.NonAuthentication
{
    public class PhoneDTOListResponse
    {
        public object phoneId { get; set; }
        public int paxId { get; set; }
        public string phone { get; set; }
        public object phoneExt { get; set; }
        public string preferred { get; set; }
        public string phoneTypeCode { get; set; }
    }
}
