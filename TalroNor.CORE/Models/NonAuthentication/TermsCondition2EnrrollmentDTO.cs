/*
 * Enrollment and terms state keyed by paxId and programId. Both dates are object-typed, so any
 * value, null included, is kept unconverted.
 */
namespace TalroNor.CORE.Models.NonAuthentication
{
    public class TermsCondition2EnrrollmentDTO
    {
        public object enrollDate { get; set; }
        public bool hasAcceptedTermsAndConditions { get; set; }
        public bool isEnrolled { get; set; }
        public int paxId { get; set; }
        public int programId { get; set; }
        public object termsAndConditionsDate { get; set; }
    }
}
