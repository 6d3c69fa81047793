/*
 * Holds one communication preference entry for a participant. eventCommunicationId and displayName
 * are typed object, so whatever JSON value arrives, including null, is stored without conversion.
 */
namespace ZalteRio.Models.MyProfile
{
    public class PreferencesListResponse
    {
        public string id { get; set; }
        public int paxId { get; set; }
        public object eventCommunicationId { get; set; }
        public string eventCommunicationCategoryCode { get; set; }
        public string statusTypeCode { get; set; }
        public object displayName { get; set; }
    }
}
