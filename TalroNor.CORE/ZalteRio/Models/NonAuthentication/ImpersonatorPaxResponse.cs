/*
 * Has the same fields as PaxDTO and describes a participant who impersonates another.
 * LoginResponse types impersonatorPax as object, so this class is not applied there automatically;
 * a caller must convert that value to read these fields.
 */
namespace ZalteRio.Models.NonAuthentication
{
    public class ImpersonatorPaxResponse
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
