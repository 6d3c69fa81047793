/*
 * Holds a points total for a date range, together with a consumer count and a percentage figure.
 */
namespace ZalteRio.Models.MyProfile
{
    public class PointsSegmentPercentageDTOResponse
    {
        public int consumerPercentage { get; set; }
        public string dateRange { get; set; }
        public int pointsTotal { get; set; }
        public int totalConsumers { get; set; }
    }
}
