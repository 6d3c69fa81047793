/*
 * Enrollment request whose two flags are bound to JSON keys by attribute. Both stay false until
 * set.
 */
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.RequestObjects.NonAuthentication
{
    public class EnrollmentRequest
    {
        public EnrollmentRequest()
        {
        }

        [JsonProperty("hasAcceptedTermsAndConditions ")]
        public bool HasAcceptedTermsAndConditions { get; set; }

        [JsonProperty("isEnrolled")]
        public bool IsEnrolled { get; set; }
    }
}
