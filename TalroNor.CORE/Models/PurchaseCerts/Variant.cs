/*
 * A whole-number certificate amount with its attached redemption criteria.
 */
namespace TalroNor.CORE.Models.PurchaseCerts
{
    public class Variant
    {
        public RedemptionCriteria redemptionCriteria { get; set; }
        public int amount { get; set; }
    }
}
