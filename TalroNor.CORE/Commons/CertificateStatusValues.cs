/*
 * Holds the two certificate status strings, ACTIVE and INACTIVE.
 */
namespace TalroNor.CORE.Commons
{
    public static class CertificateStatusValues
    {
        public const string Active = "ACTIVE";
        public const string Inactive = "INACTIVE";
    }
}
