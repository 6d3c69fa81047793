namespace TalroNor.CORE.Commons
{
    /// <summary>
    /// This static class is meant to store all the FirebaseRemoteConfigKeys that TalroNor is using
    /// </summary>
    public static class FirebaseRemoteConfigKeys
    {
        /// <summary>
        /// Each value must match a parameter name in Firebase Remote Config exactly, or the remote
        /// value is never read.
        /// </summary>
        public static readonly string IS_APP_UPDATE_PROMPT_ENABLED = "app_update_prompt_enabled";
        public static readonly string IS_APP_UPDATE_CRITICAL = "app_update_critical";
        /// <summary>
        /// The double underscore is part of the key.
        /// </summary>
        public static readonly string RATE__APP_OPENED_N_TIMES_TRIGGER = "rate__app_opened_n_times_trigger";
        public static readonly string RATE__MIN_SUCCESSFUL_LOGIN_N_TIMES_TRIGGER = "rate__min_successful_login_n_times_trigger";
    }
}
