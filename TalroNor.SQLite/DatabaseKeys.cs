/*
 * Holds the string keys under which app values are stored and looked up. Top-level keys are
 * separate names, while the nested HCP group puts the same "HCP_" prefix on each value.
 * HCP.GetKeys lets callers get every HCP key at runtime without keeping a second list.
 */
using System;
using System.Linq;

namespace TalroNor.SQLite
{
    public static class DatabaseKeys
    {
        public const string APP_OPEN_COUNT                              = "AppOpenCount";
        public const string USER_LOGIN_COUNT                            = "AppLoginCount";
        public const string IS_APP_OPENED_N_TIMES_FLAGGED               = "IsAppOpenedNTimesFlagged";
        public const string IS_USER_LOGIN_SUCCESSFULLY_N_TIMES_FLAGGED  = "IsUserLoginSuccessfullyNTimesFlagged";
        public const string HAS_RATE_BY_LOGIN_BEEN_PREVIOUSLY_TRIGGERED = "HasRateByLoginBeenPreviouslyTriggered";
        public const string FIRST_APP_LAUNCH_EVER_DATE                  = "FirstAppLaunchEverDate";
        public const string CURRENT_APP_OPEN_DATE                       = "CurrentAppOpenDate";
        public const string LAST_APP_OPEN_DATE                          = "LastAppOpenDate";
        /// <summary>
        /// The stored key text is "ProfileCompletePercentage", not the constant's name, so any
        /// lookup must use this value.
        /// </summary>
        public const string PROFILE_IS_COMPLETE                         = "ProfileCompletePercentage";
        public const string ClearTempCart                               = "ClearTempCart";

        public static class HCP
        {
            /// <summary>
            /// Returns the values of all the HCP string constants below, so a new constant added to
            /// the class is included with no other change.
            /// </summary>
            public static System.Collections.Generic.List<string> GetKeys()
            {
                System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
                try
                {
                    // IsLiteral with !IsInitOnly keeps only const fields and skips static readonly
                    // ones. GetRawConstantValue reads each compile-time value, and the cast to
                    // string holds because every constant here is a string. If reflection throws,
                    // the empty list made above is returned.
                    keys = typeof(HCP).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy)
                            .Where(fi => fi.IsLiteral && !fi.IsInitOnly).Select(x => (string)x.GetRawConstantValue()).ToList();
                }
                catch (Exception)
                {
                }

                return keys;
            }

            public const string Favorited  = "HCP_Favorited";
            public const string Id         = "HCP_Id";
            public const string PracticeName      = "HCP_PracticeName";
            public const string Phone      = "HCP_Phone";
            public const string SpecialistName   = "HCP_SpecialistName";
            public const string Address    = "HCP_Address";
            public const string City       = "HCP_City";
            public const string State      = "HCP_State";
            public const string Latitude   = "HCP_Latitude";
            public const string Longitude  = "HCP_Longitude";
            public const string Distance   = "HCP_Distance";
            public const string Aspire     = "HCP_Aspire";
        }
    }
}
