/*
 * One choice for picking a certificate amount, keeping its display text apart from the original
 * and discounted numbers.
 */
namespace TalroNor.CORE.Models.PurchaseCerts
{
    public class AvailableAmountsPicker
    {
        public int certificateCategoryId { get; set; }
        public string visibleAmount { get; set; }
        public string certDescription { get; set; }
        public double originalAmount { get; set; }
        public double discountAmount { get; set; }
    }
}
