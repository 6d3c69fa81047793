/*
 * Lists the string keys passed with page navigation, grouped by prefix for registration, OTP and
 * survey data. Member names and values follow no single style: some values are lower camel, some
 * upper case and some capitalized. Some values also repeat strings from other constant classes,
 * such as "email" and "programId".
 */
namespace TalroNor.CORE.Commons
{
    public static class PageNavigationKeys
    {
        public const string LEGAL = "legal";
        public const string CONTACT_US = "contactus";
        public const string TERMS_AND_CONDITIONS = "termsConditions";
        public const string ABOUT_FENVENOR = "about";
        public const string CONTACT_FENVENOR = "contactFenvenor";
        /// <summary>
        /// The value is "SignOut", capitalized, unlike the lower camel values above.
        /// </summary>
        public const string SIGN_OUT = "SignOut";
        public const string FROM_PURCHASE_PAGE = "fromcertpurchased";
        public const string CERTIFICATE_REDEEMED_SUCCESSFULLY = "certificateRedeemedSuccessfully";
        public const string BuyCerts_CompletePurchaseURL = "completepurchaseURL";
        /// <summary>
        /// The value repeats the member name in upper case.
        /// </summary>
        public const string FROM_SOCIAL_LOGIN = "FROM_SOCIAL_LOGIN";
        /// <summary>
        /// Register_ keys carry each registration field; Register_Birthday uses "dob" and
        /// Register_SmsAuth uses "smsAuthorization", not the member suffix.
        /// </summary>
        public const string Register_FirstName = "firstName";
        public const string Register_LastName = "lastName";
        public const string Register_Birthday = "dob";
        public const string Register_Gender = "gender";
        public const string Register_RefCode = "refCode";
        public const string Register_Email = "email";
        public const string Register_ZipCode = "zipCode";
        public const string Register_PhoneNumber = "phoneNumber";
        public const string Register_Password = "password";
        public const string Register_SmsAuth = "smsAuthorization";
        public const string Register_ProgramId = "programId";
        public const string Register_Error = "ApiError";
        public const string FlowType = "flowType";
        public const string OTP_AvailableMethods = "otpMethods";
        public const string OTP_TokenKey = "token";
        public const string OTP_TVID = "tvid";
        public const string OTP_RequestFrom = "requestFrom";
        public const string ModalClosing = "modalClosing";
        /// <summary>
        /// nameof gives "StartDate" and "EndDate", capitalized, while SecureStorageKeys uses
        /// "startDate" and "endDate".
        /// </summary>
        public const string StartDate = nameof(StartDate);
        public const string EndDate = nameof(EndDate);
        public const string SurveyId = "surveyId";
        public const string SurveyAttemptId = "surveyAttemptId";
        public const string SurveyGroupName = "groupName";
        public const string SurveyName = "surveyName";
    }
}
