/*
 * Holds the single certificate category string, PURCHASABLE.
 */
namespace TalroNor.CORE.Commons
{
    public static class CertificateCategoryTypes
    {
        public const string Purchasable = "PURCHASABLE";
    }
}
