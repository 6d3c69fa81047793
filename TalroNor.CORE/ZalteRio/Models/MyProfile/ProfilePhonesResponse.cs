/*
 * One phone of a participant. phoneId is int?, so unlike emailId and addressId it can be null.
 */
namespace ZalteRio.Models.MyProfile
{
    public class ProfilePhonesResponse
    {
        public int paxId { get; set; }
        public string phone { get; set; }
        public string phoneExt { get; set; }
        public int? phoneId { get; set; }
        public string phoneTypeCode { get; set; }
        public string preferred { get; set; }
    }
}
