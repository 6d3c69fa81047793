/*
 * Pairs a points total with its date range, which is kept as an unparsed string.
 */
namespace ZalteRio.Models.GeneralAuthentication
{
    public class ConsumerPointsTotalDTOResponse
    {
        public string dateRange { get; set; }
        public int pointsTotal { get; set; }
    }
}
