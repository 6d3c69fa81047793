/*
 * Holds one certificate's fields as plain get/set properties with no logic; dates are strings and
 * Amount is an object, so parsing and type checks fall to the code that reads them.
 */
namespace TalroNor.Common.DTOs
{
    public class CertificateDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string CategoryCode { get; set; }
        public string Description { get; set; }
        public string IssuedDate { get; set; }
        public string ActivationDate { get; set; }
        public string ExpirationDate { get; set; }
        public object Amount { get; set; }
        public string Status { get; set; }

        public bool multipleVariantsExist { get; set; }
        public bool uniqueVariantsExist { get; set; }

    }
}
