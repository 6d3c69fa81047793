/*
 * Same members as PointsEarnedResponse, in a separate type that cannot be assigned to it.
 */
namespace ZalteRio.Models.HomePage
{
    public class PointsToExpiryResponse
    {
        public int consumerPercentage { get; set; }
        public string dateRange { get; set; }
        public int pointsTotal { get; set; }
        public int totalConsumers { get; set; }
    }
}
