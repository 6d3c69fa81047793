/*
 * Maps enum members to the snake_case strings in their Description attributes through
 * GetDescription, an extension method that reads the attribute by reflection and works on any
 * enum. CustomEvents lists the event names that the AddEvent overloads of IAppLoggerService
 * accept, and the Description string, not the member name, is what GetDescription yields for each.
 */
using System.ComponentModel;

namespace TalroNor.Common.Enums
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Finds the field whose name equals element.ToString() and returns the text of its
        /// DescriptionAttribute; for example, CustomEvents.Login gives "Login", which finds the
        /// Login field and returns "login".
        /// </summary>
        public static string GetDescription(this System.Enum element)
        {
            // ToString yields a member name only for a defined value. An undefined number such as
            // (CustomEvents)999 gives "999", which matches no member, so the result is the empty
            // string. A null element throws at GetType.
            var fi = element.GetType().GetMember(element.ToString());
            if (fi != null && fi.Length > 0)
            {
                // Any DescriptionAttribute found on the field counts, and the first one supplies
                // the text.
                var attributes = fi[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes != null && attributes.Length > 0)
                    return ((DescriptionAttribute)attributes[0]).Description;
            }
            // Callers get an empty string rather than null or an exception for any value without a
            // description, so a missing attribute shows up as a blank name.
            return string.Empty;
        }
    }

    /// <summary>
    /// Members take implicit values in declaration order: JoinNow is 0, Login is 1, and so on.
    /// Inserting or reordering members renumbers every later one, while appending at the end keeps
    /// existing numbers. The Description text can differ from the member name: SucessfulLogin
    /// yields "successful_login" and info_SignOut yields "info_sign_out".
    /// </summary>
    public enum CustomEvents
    {
        [Description("join_now")]
        JoinNow,
        [Description("login")]
        Login,
        [Description("forgot_password")]
        ForgotPassword,
        [Description("screen_display")]
        ScreenDisplay,
        [Description("change_password")]
        ChangePassword,
        [Description("redeem_points")]
        RedeemPoints,
        [Description("search_specialist")]
        SearchSpecialist,
        [Description("view_offer")]
        ViewOffer,
        [Description("update_more_about_me")]
        UpdateMoreAboutMe,
        [Description("enable_biometrics")]
        EnableBiometrics,
        [Description("update_communication_preferences")]
        UpdateCommunicationPreferences,
        [Description("take_before_photo_camera")]
        TakeBeforePhotoFromCamera,
        [Description("take_before_photo_gallery")]
        TakeBeforePhotoFromGallery,
        [Description("take_after_photo_camera")]
        TakeAfterPhotoFromCamera,
        [Description("take_after_photo_gallery")]
        TakeAfterPhotoFromGallery,
        /// <summary>
        /// Description strings may hold characters other than lowercase letters and underscores,
        /// such as the ampersand in these three.
        /// </summary>
        [Description("B&A_photo_downloaded")]
        DownloadBAPhoto,
        [Description("B&A_photo_deleted")]
        DeleteBAPhoto,
        [Description("B&A_photo_saved")]
        SaveBAPhoto,
        [Description("action")]
        Action,
        [Description("refer_a_friend")]
        ReferAFriend,
        [Description("profile_by_header_picture")]
        ProfileByHeaderPicture,
        [Description("profile_password_reset")]
        ProfilePasswordReset,
        [Description("complete_profile")]
        CompleteProfile,
        [Description("survey_history")]
        SurveyHistory,
        [Description("survey")]
        Survey,
        [Description("find_your_specialist_nav")]
        FindYourSpecialistNav,
        [Description("share_your_link")]
        ShareYourLink,
        [Description("share_email")]
        ShareEmail,
        [Description("share_facebook")]
        ShareFacebbok,
        [Description("share_twitter")]
        ShareTwitter,
        [Description("frequently_asked_questions")]
        FrequentlyAskedQuestions,
        [Description("add_after_photos")]
        AddAfterPhotos,
        [Description("add_before_photos")]
        AddBeforePhotos,
        [Description("skip_ahead")]
        SkipAhead,
        [Description("view_entire_gallery")]
        ViewEntireGallery,
        [Description("let_me_think_about_it")]
        LetMeThinkAboutIt,
        [Description("earn_points")]
        EarnPoints,
        [Description("download_photo")]
        DownloadPhoto,
        [Description("email_login")]
        EmailLogin,
        [Description("biometrics_enabled")]
        BiometricsEnabled,
        [Description("biometrics_disabled")]
        BiometricsDisabled,
        [Description("save_more_about_me")]
        SaveMoreAboutMe,
        [Description("save_communication_preferences")]
        SaveCommunicationPreferences,
        [Description("save_personal_information")]
        SavePersonalInformation,
        [Description("save_email")]
        SaveEmail,
        [Description("upload_profile_picture_camera")]
        UploadProfilePictureCamera,
        [Description("upload_profile_picture_gallery")]
        UploadProfilePictureGallery,
        [Description("submit_specialist")]
        SubmitSpecialist,
        [Description("create_another_before_and_after")]
        CreateAnotherBeforeAndAfter,
        [Description("see_how_aspire_works")]
        SeeHowAspireWorks,
        [Description("popup_display")]
        PopupDisplay,
        [Description("rate_invoked")]
        RateInvoked,
        [Description("one_time_verification")]
        OneTimeVerification,
        [Description("account_deleted")]
        AccountDeleted,
        [Description("one_time_sign_in")]
        OneTimeSignIn,
        [Description("pushwoosh_register")]
        PushwooshRegister,
        [Description("engagement")]
        Engagement,
        [Description("toggle_control_click")]
        ToggleControlClick,
        [Description("access_token_created")]
        AccessTokenCreated,
        [Description("button_click")]
        Button_Click,
        [Description("certificate_rate")]
        CertificateRate,
        [Description("condition_met_rate_milestone")]
        ConditionMet_RateMilestone,
        [Description("email_changed")]
        EmailChanged,
        [Description("login_flow")]
        LoginFlow,
        [Description("login_information_received")]
        LoginInformationReceived,
        [Description("login_success")]
        LoginSuccess,
        [Description("navigating_to")]
        NavigatingTo,
        [Description("offer_detail")]
        OfferDetail,
        [Description("password_changed")]
        PasswordChanged,
        [Description("screen_new_session")]
        ScreenNewSession,
        [Description("specialist_locator")]
        Specialist_Locator,
        [Description("specialist_search")]
        Specialist_Search,
        [Description("successful_login")]
        SucessfulLogin,
        [Description("info_sign_out")]
        info_SignOut,
        /// <summary>
        /// Being the 75th member, this one has the value 74.
        /// </summary>
        [Description("one_time_verification_event")]
        oneTimeVerificationEventLabel

    }
}
