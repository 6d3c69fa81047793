/*
 * Records a participant's status for one event communication, linking paxId to
 * eventCommunicationId with a category code, status code and display name.
 */
namespace ZalteRio.Models.MyProfile
{
    public class PaxEventCommunicationDTOResponse
    {
        public string displayName { get; set; }
        public string eventCommunicationCategoryCode { get; set; }
        public int eventCommunicationId { get; set; }
        public int id { get; set; }
        public int paxId { get; set; }
        public string statusTypeCode { get; set; }
    }
}
