/*
 * Short profile of one participant: name, company name and position, and paxId.
 */
namespace ZalteRio.Models.GeneralAuthentication
{
    public class MiniProfileDTOResponse
    {
        public string companyName { get; set; }
        public string companyPosition { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public int paxId { get; set; }
    }
}
