namespace TalroNor.CORE.Commons.Pushwoosh
{
    /// <summary>
    /// This class is used to store Pushwoosh's attribute keys.
    /// Since this attributes are meant to be used for segmenting user base, if any new attributes
    /// are created in Pushwoosh's dashboard, its IDs should be created here.
    /// </summary>
    public static class PushwooshAttributeKeys
    {
        /// <summary>
        /// Values must equal the attribute IDs defined in the Pushwoosh dashboard character for
        /// character. Segments built on them depend on that match.
        /// </summary>
        public static readonly string IS_APP_OPENED_AND_PROFILE_COMPLETE = "is_app_opened_profile_complete";
        public static readonly string IS_APP_OPENED_AND_PREFERRED_SPECIALIST = "is_app_opened_fav_specialist";
        public static readonly string HAS_APP_BEEN_OPENED = "has_app_been_opened";
        public static readonly string SUCCESSFUL_LOGIN_PERFORMED = "successful_login_performed";
    }
}
