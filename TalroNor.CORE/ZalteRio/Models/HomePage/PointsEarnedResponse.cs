/*
 * Points total for a date range, with a consumer count and percentage. PointsToExpiryResponse has
 * the same members.
 */
namespace ZalteRio.Models.HomePage
{
    public class PointsEarnedResponse
    {
        public int consumerPercentage { get; set; }
        public string dateRange { get; set; }
        public int pointsTotal { get; set; }
        public int totalConsumers { get; set; }
    }
}
