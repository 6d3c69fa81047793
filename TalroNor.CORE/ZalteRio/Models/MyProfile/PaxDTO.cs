/*
 * Holds a participant's identity and name fields, keyed by the integer paxId. Its lowercase
 * property names match the JSON keys directly, with no attributes. LoginResponse and
 * SelfEnrollmentResponse both embed it.
 */
namespace ZalteRio.Models.MyProfile
{
    public class PaxDTO
    {
        public string alternateName { get; set; }
        public string companyName { get; set; }
        public string controlNum { get; set; }
        public string firstName { get; set; }
        public string languageCode { get; set; }
        public string lastName { get; set; }
        public string middleName { get; set; }
        public string namePrefix { get; set; }
        public string nameSuffix { get; set; }
        public int paxId { get; set; }
        public string paxTypeCode { get; set; }
        public string preferredLocale { get; set; }
    }
}
