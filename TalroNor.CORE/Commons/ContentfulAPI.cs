/*
 * Holds Contentful connection settings, site and entry identifiers, and token strings as static
 * read-only strings that other code reads by name.
 */
using Newtonsoft.Json.Linq;

namespace TalroNor.CORE.Commons
{
    public static class ContentfulAPI
    {
        //Admin
        public static readonly string DELIVERY_API_KEY = "<CONTENTFUL_DELIVERY_API_KEY>";
        public static readonly string PREVIEW_API_KEY = "<CONTENTFUL_PREVIEW_API_KEY>";
        public static readonly string SPACE_ID = "<CONTENTFUL_SPACE_ID>";
        public static readonly string ENVIRONMENT_NAME = "production-migration";

        //Entries
        public static readonly string ASPIRE_CONSUMER_SITE_NAME = "ASPIRE Consumer";
        public static readonly string ASPIRE_CONSUMER_SITE_ID = "ZtySHWLVATIspIiCxnzHo";
        public static readonly string PRESCRIBING_INFORMATION_ID = "prescribingInformation";
        public static readonly string HOW_IT_WORKS_ID = "howItWorks";
        public static readonly string FAQ_ID = "faq";
        public static readonly string PROMO_TILE_ID = "promotion";
        public static readonly string ISI_ID = "importantSafetyInformation";
        public static readonly string TERMS_AND_CONDITIONS_ID = "termsAndConditions";
        public static readonly string PURCHASE_CERTS_TERMS_AND_CONDITIONS = "summerSeriesTermsAndConditions";


        //Tokens
        public static readonly string LINK_TOKEN_NAME = "$.name";
        public static readonly string LINK_TOKEN_REF = "$ref";
    }
}
