/*
 * Lists screen identifiers whose Description strings act as screen names read through
 * GetDescription. RegisterStep's text holds a {0} placeholder, which matches the params formatArgs
 * of IAppLoggerService.AddNavigationEntry.
 */
using System.ComponentModel;

namespace TalroNor.Common.Enums
{
    /// <summary>
    /// Implicit values run in declaration order, from 0 for Unknown to 31 for None, so
    /// default(Screens) is Unknown. Inserting a member shifts the numbers of all later ones.
    /// </summary>
    public enum Screens
    {
        [Description("unknown_screen")]
        Unknown,
        [Description("login")]
        Login,
        [Description("home")]
        Home,
        [Description("offers")]
        Offers,
        [Description("rewards")]
        Rewards,
        [Description("search_specialist")]
        SearchSpecialist,
        [Description("gallery")]
        Gallery,
        [Description("certificates")]
        Certificates,
        [Description("activity_summary")]
        ActivitySummary,
        [Description("forgot_password")]
        ForgotPassword,
        [Description("join_now")]
        JoinNow,
        [Description("profile")]
        Profile,
        [Description("earn_points")]
        EarnPoints,
        /// <summary>
        /// Given the argument "2", string.Format turns "register_step_{0}" into "register_step_2";
        /// read without formatting, the braces stay in the text.
        /// </summary>
        [Description("register_step_{0}")]
        RegisterStep,
        [Description("how_aspire_works")]
        HIW,
        [Description("survey_history")]
        SurveyHistory,
        [Description("survey")]
        Survey,
        [Description("isi")]
        Isi,
        [Description("inbox")]
        Inbox,
        [Description("prescribing_information")]
        PrescribingInformation,
        [Description("gallery_before_photos")]
        GalleryBeforePhotos,
        [Description("gallery_view_your_gallery")]
        GalleryViewGallery,
        [Description("gallery_create_before_n_after")]
        GalleryBeforeAfter,
        [Description("registration_page")]
        RegistrationPage,
        [Description("add_before_photos")]
        ADD_BEFORE_PHOTOS,
        [Description("activities")]
        Activities,
        [Description("available_certificates")]
        AvailableCertificates,
        [Description("create_your_before_and_after_photos")]
        CreateYourBeforeAndAfterPhotosViewModel,
        [Description("how_it_works")]
        HowItWorks,
        [Description("my_offers")]
        MyOffers,
        [Description("specialist_finder")]
        SpecialistFinder,
        /// <summary>
        /// Has no Description, so GetDescription returns string.Empty for it.
        /// </summary>
        None
    }
}
