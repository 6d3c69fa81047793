/*
 * Holds a points total for one date range, with lowercase property names that match the JSON keys.
 */
namespace ZalteRio.Models.MyProfile
{
    public class ConsumerPointsTotalDTOResponse
    {
        public string dateRange { get; set; }
        public int pointsTotal { get; set; }
    }
}
