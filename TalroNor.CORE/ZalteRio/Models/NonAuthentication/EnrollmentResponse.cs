/*
 * Reports whether a participant is enrolled in a program and has accepted its terms. Both dates
 * stay strings and are not parsed.
 */
namespace ZalteRio.Models.NonAuthentication
{
    public class EnrollmentResponse
    {
        public string enrollDate { get; set; }
        public bool	hasAcceptedTermsAndConditions { get; set; }
        public bool isEnrolled { get; set; }
        public int programId { get; set; }
        public int paxId { get; set; }
        public string termsAndConditionsDate { get; set; }
    }
}
