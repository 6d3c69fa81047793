/*
 * One email address of a participant with its type code, id, verification code and preferred
 * marker, which is held as a string.
 */
namespace ZalteRio.Models.MyProfile
{
    public class ProfileMailsResponse
    {
        public int paxId { get; set; }
        public string emailAddress { get; set; }
        public string emailTypeCode { get; set; }
        public int emailId { get; set; }
        public string preferred { get; set; }
        public string verificationCode { get; set; }
    }
}
