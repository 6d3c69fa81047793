using System.Collections.Generic;

namespace ZalteRio.Commons
{
    public static class Strings
    {
        /// <summary>
        /// Host suffixes of the links the app opens; only links on the production host are routed.
        /// </summary>
        public const string MAIN_PROD_ENV = "www.loyalty.example";
        public const string UAT_ENV = "portal-u.loyalty.example";
        public const string DEV_ENV = "portal-d.loyalty.example";

        public const string ISVALIDEMAILADDRESS = "Please enter a valid email address.";
        public const string ISVALIDEMAILADDRESS_PROFILE = "Please enter your new email address.";
        public const string DatePickerFormat = "MM/dd/yyyy";
        public const string AppleFBTestAppCenterKey = "apple_fb_test";

        public static readonly List<string> SocialProviders = new List<string> { "Facebook", "Google", "Apple" };

        public static PathActions PathAction() => new PathActions();

        /// <summary>
        /// Path parts that pick the screen a link opens; each is matched with Contains against the
        /// link's path, and an offer link carries the promotion id as its next segment.
        /// </summary>
        public class PathActions
        {
            public string registration { get; } = "/registration";
            public string forgotPassword { get; } = "/forgot-password";
            public string Certificate { get; } = "/certificates";
            public string dashboard { get; } = "/dashboard";
            public string offer { get; } = "/offer/";
            public string specialist { get; } = "/specialist";
            public string profile { get; } = "/profile";
            public string purchaseCert { get; } = "/purchase-certificates";
            public string body { get; } = "/refer";
            public string ConfirmationByEmail { get; } = "/confirm-email";
            public string TermsAndConditions { get; } = "/terms-and-conditions";
            public string Survey { get; } = "/survey";
        }
    }
}
