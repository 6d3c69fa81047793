/*
 * One purchase line: a certificate category, its amount and a quantity.
 */
namespace TalroNor.CORE.Models.PurchaseCerts
{
    public class CertsToBuy
    {
        public double amount { get; set; }
        public int certificateCategoryId { get; set; }
        public int quantity { get; set; }
    }
}
