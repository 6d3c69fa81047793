namespace TalroNor.CORE.Commons.Pushwoosh
{
    /// <summary>
    /// This class is used to store Pushwoosh's tag keys.
    /// Since this tags are meant to be created automatically in order to segment the user base,
    /// we need to write down any new created tags here.
    /// </summary>
    public static class PushwooshTagKeys
    {
        /// <summary>
        /// Tags are matched by their exact text, so spacing, case and spelling must stay identical
        /// to the tags in Pushwoosh.
        /// </summary>
        public static readonly string OS_VERSION = "OS Version";
        public static readonly string IS_PUSH_ALERTS_ENABLED = "Push Alerts Enabled";
        public static readonly string LANGUAGE = "Language";
        public static readonly string APPLICATION_VERSION = "Application Version";
        /// <summary>
        /// The string, not the constant name, is what Pushwoosh matches. Change it only together
        /// with the tag itself.
        /// </summary>
        public static readonly string LAST_APPLICATION_OPEN = "Las Application Open";
        public static readonly string FIRST_INSTALL = "First Install";
        public static readonly string SDK_VERSION = "SDK Version";
        public static readonly string COUNTRY = "Country";
        public static readonly string JAILBROKEN = "Jailbroken";
        public static readonly string CITY = "City";
        public static readonly string HARDWARE_ID = "hwid";
        public static readonly string LAST_DYSPORT_TREATMENT_DATE = "Last Dysport Treatment Date";

        /// <summary>
        /// Unlike the tags above, these two keys are camelCase.
        /// </summary>
        public static readonly string USER_ID = "userId";
        public static readonly string USER_ID_INT = "userIdInt";
    }
}
