/*
 * Holds one display row of rewards activity: preformatted texts for code, dates, points or amount
 * and expiry, plus visibility flags that ActivitySummaryService computes for tooltips and text
 * blocks.
 */
namespace TalroNor.Models
{
    public class ActivityDetail
    {
        public string Code { get; set; }
        public string Date { get; set; }
        public string CategoryName { get; set; }
        public string SubCategoryName { get; set; }
        public string PracticeName { get; set; }
        public string PointsOrAmount { get; set; }
        public string ExpirationDate { get; set; }
        public string Description { get; set; }
        public bool IsPointsTooltipVisible { get; set; }
        public bool IsPartnerPointsTooltipVisible { get; set; }
        public bool IsPointsAndDescriptionVisible { get; set; }
        public bool IsExpirationAndRedeemVisible { get; set; }
    }
}
