/*
 * Provides fixed snake_case key strings as read-only static properties, and each getter returns
 * the same literal on every call. Unlike the const fields in CustomParametersValues, these cannot
 * serve as switch case labels or attribute arguments. However, a changed value reaches other
 * assemblies without recompiling them.
 */
namespace TalroNor.Common.Enums
{
    public static class CustomParameters
    {
        public static string Screen => "screen";
        public static string Popup => "popup";
        public static string File => "file";
        public static string Content => "content";

        public static string MediaOrigin => "media_origin";
        public static string LoginType => "login_type";
        public static string JoinNowType => "join_now_type";

        public static string PointsFromPicker => "points_from_picker";
        /// <summary>
        /// The key returned is "rewards_from_picker", plural, though the property name is singular.
        /// </summary>
        public static string RewardFromPicker => "rewards_from_picker";

        public static string Latitude => "latitude";
        public static string Longitude => "longitude";
        public static string Radius => "radius";
        public static string CityStateZipCode => "city_state_zipcode";

        public static string OfferName => "offer_name";
        public static string OfferId => "offer_id";

        public static string Biometrics => "biometrics";
        public static string Click => "click";
        public static string Update => "update";
        public static string SelectedTab => "selected_tab";

        public static string Type => "type";
    }
}
