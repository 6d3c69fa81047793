/*
 * Points total with its date range. It has the same members as ConsumerPointsTotalDTOResponse.
 */
namespace ZalteRio.Models.MyProfile
{
    public class TotalPointsResponse
    {
        public string dateRange { get; set; }
        public int pointsTotal { get; set; }
    }
}
