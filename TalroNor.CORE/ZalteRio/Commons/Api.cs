/*
 * Central catalogue of the app's server addresses: fixed host constants for each environment, two
 * mutable static hosts (BASE_URL and CONSUMER_BASE_URL), and nested static classes grouped by
 * screen or feature whose methods turn ids and query values into relative REST paths. Callers join
 * a returned path to the host they use. Only ContactPage, OfferImageFullUrl, GeocodingGoogleMaps
 * and URLBuySource return full addresses, and they read the static host fields at call time, so
 * reassigning those fields at runtime redirects later calls. Arguments are inserted with
 * string.Format or concatenation exactly as given, with no escaping.
 */
namespace ZalteRio.Commons
{
    public class Api
    {
        /// <summary>
        /// Fixed hosts for each environment. Several share one value: MAIN_PROD_BASE_URL,
        /// PROD_BASE_URL and PROD_BASE_URL_FOR_BUYING_CERTIFICATES are identical, and so are
        /// DEV_BASE_URL and DEV_CONSUMMER_BASE_URL, so picking between such pairs changes nothing.
        /// </summary>
        public const string DEV_BASE_URL = "https://portal-d.loyalty.example";
        public const string UAT_BASE_URL = "https://portal-u.loyalty.example";
        public const string UAT2_BASE_URL = "https://portal-u2.loyalty.example";
        public const string MAIN_PROD_BASE_URL = "https://www.loyalty.example";
        public const string PROD_BASE_URL = "https://www.loyalty.example";
        public const string PROD_BASE_URL_FOR_BUYING_CERTIFICATES = "https://www.loyalty.example";
        public const string UAT2_BASE_URL_FOR_BUYING_CERTIFICATES = "https://portal-u2.loyalty.example";
        public const string DEV_CONSUMMER_BASE_URL = "https://portal-d.loyalty.example";
        public const string UAT_CONSUMMER_BASE_URL = "https://portal-u.loyalty.example";
        public const string UAT2_CONSUMMER_BASE_URL = "https://portal-u2.loyalty.example";

        /// <summary>
        /// Computed on every read from the current BASE_URL, so it follows any runtime change to
        /// that field.
        /// </summary>
        public static string ContactPage
        {
            get
            {
                return BASE_URL + "/contact";
            }
        }

        /// <summary>
        /// Mutable host read by ContactPage, OfferImageFullUrl and URLBuySource. It starts equal to
        /// PROD_BASE_URL and is not readonly, so any code may reassign it.
        /// </summary>
        public static string BASE_URL = "https://www.loyalty.example";
        /// <summary>
        /// Second mutable host, also starting at the production value; nothing in this class reads
        /// it.
        /// </summary>
        public static string CONSUMER_BASE_URL = "https://www.loyalty.example";

        /// <summary>
        /// Home screen paths. Most place the participant id as a path segment, e.g.
        /// CertificateTotal("42") gives /api/rest/participants/42/certificates-total.
        /// </summary>
        public static class HomePage
        {
            public static string CertificateTotal(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/certificates-total", paxid);
            }
            public static string ProfileCompletedValidation(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/profile-completed-validation", paxid);
            }
            /// <summary>
            /// Same path as EarnPoints.CurrentOffers, but without its query string.
            /// </summary>
            public static string Tiles()
            {
                return "/api/rest/promotions/tiles";
            }
            public static string CertificateToExpiry(string paxid)
            {
                // The 30-day window is fixed in the path; callers cannot ask for another value.
                return string.Format("/api/rest/participants/{0}/certificates-to-expiry?daysToExpiry=30", paxid);
            }
            public static string PointsBalance(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/points-balance", paxid);
            }
            /// <summary>
            /// Same path as EarnPoints.TakeASurveyWidget.
            /// </summary>
            public static string AvailableSurveys(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/tests", paxid);
            }
        }

        public static class RewardsPage
        {
            /// <summary>
            /// Identical to HomePage.CertificateTotal.
            /// </summary>
            public static string CertificateTotal(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/certificates-total", paxid);
            }
            public static string PointsBalance(string paxid)
            {
                // Unlike HomePage.PointsBalance, this adds fixed query values; the parameter names
                // are sent exactly as written here.
                return string.Format("/api/rest/participants/{0}/points-balance?daysToExpity=30&daysSinceEarned=30", paxid);
            }
            public static string Certificates(string paxid)
            {
                // Always asks for page 1 with 100 items sorted by expirationDate descending, so at
                // most 100 certificates come back from one call.
                return string.Format("/api/rest/participants/{0}/certificates?page=1&size=100&sort=expirationDate,desc", paxid);
            }
            public static string PointsActivity(string paxid, string statusPoints, string dateStart, string dateEnd)
            {
                // The four values go into the query verbatim, so the date format is whatever the
                // caller passes.
                return string.Format("/api/rest/databus/points/points-activity-search?paxId={0}&statusPoints={1}&dateStart={2}&dateEnd={3}", paxid, statusPoints, dateStart, dateEnd);
            }
            /// <summary>
            /// page and size are optional. string.Format writes a null argument as an empty string,
            /// so PointActivityHeaders("7", "a", "b") ends in &amp;page=&amp;size=. With page 2 and
            /// size 20 the path ends in &amp;page=2&amp;size=20.
            /// </summary>
            public static string PointActivityHeaders(string paxid, string dateStart, string dateEnd, int? page = null, int? size = null)
            {
                return string.Format("/api/rest/patients/{0}/activity-headers?start-date={1}&end-date={2}&page={3}&size={4}", paxid, dateStart, dateEnd, page, size);
            }
            /// <summary>
            /// A server-supplied link is appended after /api/rest unchanged, so it must begin with
            /// a slash: "/x/5" gives /api/rest/x/5. The three methods below work the same way.
            /// </summary>
            public static string TreatmentActivity(string treatmentLink)
            {
                return string.Format("/api/rest{0}", treatmentLink);
            }
            public static string RedeemPointActivity(string redeemPointLink)
            {
                return string.Format("/api/rest{0}", redeemPointLink);
            }
            public static string BonusPointActivity(string bonusPointLink)
            {
                return string.Format("/api/rest{0}", bonusPointLink);
            }
            public static string PurchasedCertificatesActivity(string link)
            {
                return "/api/rest" + link;
            }

        }

        public static class GeneralAuth
        {
            /// <summary>
            /// Constant path with no participant segment.
            /// </summary>
            public const string Logout = "/api/rest/authenticate/logout";
            public static string MiniProfile(string paxId)
            {
                return string.Format("/api/rest/participants/{0}/mini-profile", paxId);
            }

            public static string Balance(string paxId)
            {
                return string.Format("/api/rest/participants/{0}/budget/balance", paxId);
            }

            /// <summary>
            /// Shares its path with UpdateProfilePicture; only this read form adds the size query
            /// value.
            /// </summary>
            public static string ProfilePicture(string paxId, string size)
            {
                return string.Format("/api/rest/participants/{0}/profile-picture?size={1}", paxId, size);
            }

            public static string UpdateProfilePicture(string paxId)
            {
                return string.Format("/api/rest/participants/{0}/profile-picture", paxId);
            }
        }

        /// <summary>
        /// Paths for surveys and promotional offers that earn points.
        /// </summary>
        public static class EarnPoints
        {
            public static string TakeASurveyWidget(string paxId)
            {
                return string.Format("/api/rest/participants/{0}/tests", paxId);
            }

            /// <summary>
            /// Same path as Surveys.GetByAttemptId and Surveys.SubmitSurvey for the same ids.
            /// </summary>
            public static string TakeTheSurvey(string paxId, int testId, int attemptId)
            {
                return string.Format("/api/rest/participants/{0}/tests/{1}/attempts/{2}", paxId, testId, attemptId);
            }

            /// <summary>
            /// The status code is an int here, whereas Surveys.GetByResultStatus takes a string for
            /// the same path and query.
            /// </summary>
            public static string SurveyHistory(string paxId, int testResultStatusTypeCode)
            {
                return string.Format("/api/rest/participants/{0}/tests?testResultStatusTypeCode={1}", paxId, testResultStatusTypeCode);
            }

            /// <summary>
            /// All four values are required and sent verbatim as query values on the promotions
            /// tiles path.
            /// </summary>
            public static string CurrentOffers(string status, int page, int size, string sort)
            {
                return string.Format("/api/rest/promotions/tiles?status={0}&page={1}&size={2}&sort={3}", status, page, size, sort);
            }

            public static string OfferDetails(int promoId)
            {
                return string.Format("/api/rest/promotions/{0}/website", promoId);
            }

            /// <summary>
            /// The content key is a single path segment whose parts are joined by the
            /// already-escaped %7C. The overview, rules and FAQ keys differ in one part only, and
            /// the promo id always comes last.
            /// </summary>
            public static string CurrentOffersOverview(int promoId)
            {
                return string.Format("/api/rest/content/en%7Cpromotool%7Cwebsite%7Coverview%7C{0}", promoId);
            }

            public static string CurrentOffersRules(int promoId)
            {
                return string.Format("/api/rest/content/en%7Cpromotool%7Cwebsite%7Crules%7C{0}", promoId);
            }

            public static string CurrentOffersFaq(int promoId)
            {
                return string.Format("/api/rest/content/en%7Cpromotool%7Cwebsite%7Cfaqs%7C{0}", promoId);
            }

            /// <summary>
            /// Returns a full address, not a path. BASE_URL is read at call time, and the JWT
            /// travels as the jwt query value. The placeholder order differs from the argument
            /// order: {1} is promoId inside the escaped filesystem key, and {2} is the file name as
            /// the last segment.
            /// </summary>
            public static string OfferImageFullUrl(string tileBackgroundFilename, int promoId, string jwtToken)
            {
                return string.Format("{0}//api/rest/filesystem/promotool%7Cimages%7Ctile%7C{1}/{2}?jwt={3}", Api.BASE_URL, promoId, tileBackgroundFilename, jwtToken);
            }
        }
        /// <summary>
        /// Paths used before or during sign-in, which take no participant token.
        /// </summary>
        public static class NonAuth
        {
            /// <summary>
            /// Same shape as Enrollment, but with the literal ~ in place of a participant id and
            /// program segment 2 fixed.
            /// </summary>
            public const string HasEnrolledURL = "/api/rest/participants/~/programs/2/enrollment";
            public static string LandingPage()
            {
                return string.Format("/api/rest/third-party-apis/properties");
            }

            public static string General()
            {
                return string.Format("/api/rest/health-check");
            }

            public static string Login()
            {
                return string.Format("/api/rest/authenticate/login");
            }

            /// <summary>
            /// The token is appended as the jwt query value without escaping.
            /// </summary>
            public static string LoginJWT(string authToken)
            {
                return "/api/rest/authenticate/login?jwt=" + authToken;
            }

            public static string Keepalive()
            {
                return string.Format("/api/rest/authenticate/keepalive");
            }

            public static string SelfEnrollment()
            {
                return string.Format("/api/rest/users/gal-self-enrollment");
            }
            /// <summary>
            /// providerID becomes a path segment; SocialMediaLogin uses the same segment position.
            /// </summary>
            public static string SelfSocialEnrollment(string providerID)
            {
                return string.Format("/api/rest/social-media/{0}/self-enrollment", providerID);
            }
            /// <summary>
            /// Builds the same path as Enrollment, but from string ids.
            /// </summary>
            public static string TermsConditions2Enrollment(string paxID, string programID)
            {
                return string.Format("/api/rest/participants/{0}/programs/{1}/enrollment", paxID, programID);
            }
            public static string TermsAndConditionProgramID(string programCode)
            {
                return string.Format("/api/rest/participants/programs/{0}", programCode);
            }

            public static string SocialMediaLogin(string providerID)
            {
                return string.Format("/api/rest/social-media/{0}/login", providerID);
            }

            /// <summary>
            /// Same path as AskForResetPassword.
            /// </summary>
            public static string ForgotPassword()
            {
                return string.Format("/api/rest/users/gal-password-reset");
            }

            public static string Enrollment(int paxId, int programId)
            {
                return string.Format("/api/rest/participants/{0}/programs/{1}/enrollment", paxId, programId);
            }

            /// <summary>
            /// Every occurrence of token= is removed first, so a raw token and a token=... fragment
            /// give the same result: "token=ab12" becomes .../validate?token=ab12. A null argument
            /// throws before any path is built.
            /// </summary>
            public static string ValidateResetPasswdToken(string resetPasswordToken)
            {
                resetPasswordToken = resetPasswordToken.Replace("token=", "");
                return string.Format("/api/rest/users/reset-password/validate?token={0}", resetPasswordToken);
            }

            /// <summary>
            /// appNumber is used as the last path segment.
            /// </summary>
            public static string ValidateAppUpdate(string appNumber)
            {
                return string.Format("/api/rest/versions/{0}", appNumber);
            }

            public static string ResetPassword()
            {
                return string.Format("/api/rest/users/reset-password");
            }

            public static string AskForResetPassword()
            {
                return string.Format("/api/rest/users/gal-password-reset");
            }
        }

        /// <summary>
        /// Paths for the specialist search and for geocoding typed addresses.
        /// </summary>
        public static class FindYourSpecialist
        {
            /// <summary>
            /// Host of the geocoding service; a setting can point it elsewhere.
            /// </summary>
            public static string GOOGLE_MAPS_BASE_URL = "https://maps.googleapis.com";

            /// <summary>
            /// All nine values are strings inserted verbatim, so coordinates must already be
            /// formatted by the caller; the typed location is sent as input-cityStateOrZip.
            /// </summary>
            public static string SearchCityStateAddress(string latitude, string longitude, string skip, string take, string radius, string specialty, string doctorName, string sortBy, string cityStateOrZip)
            {
                return string.Format("/api/rest/find-a-specialist/search?latitude={0}&longitude={1}&skip={2}&take={3}&radius={4}&specialty={5}&doctorName={6}&sortBy={7}&input-cityStateOrZip={8}", latitude, longitude, skip, take, radius, specialty, doctorName, sortBy, cityStateOrZip);
            }
            /// <summary>
            /// Identical to SearchCityStateAddress, except that cityStateOrZip is sent a second
            /// time as zipToSortBy.
            /// </summary>
            public static string SearchZipCode(string latitude, string longitude, string skip, string take, string radius, string specialty, string doctorName, string sortBy, string cityStateOrZip)
            {
                return string.Format("/api/rest/find-a-specialist/search?latitude={0}&longitude={1}&skip={2}&take={3}&radius={4}&specialty={5}&doctorName={6}&sortBy={7}&input-cityStateOrZip={8}&zipToSortBy={9}", latitude, longitude, skip, take, radius, specialty, doctorName, sortBy, cityStateOrZip, cityStateOrZip);
            }
            /// <summary>
            /// Builds a full Geocoding request on GOOGLE_MAPS_BASE_URL, read at call time. Android
            /// gets one key and every other platform gets the other. components=country:US
            /// restricts matches to the United States. The host is placeholder {2}, so it still
            /// comes first in the result.
            /// </summary>
            public static string GeocodingGoogleMaps(string address)
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    return string.Format("{2}/maps/api/geocode/json?address={0}&key={1}&components=country:US", address, "YOUR_ANDROID_GOOGLE_MAPS_API_KEY", GOOGLE_MAPS_BASE_URL);
                else
                    return string.Format("{2}/maps/api/geocode/json?address={0}&key={1}&components=country:US", address, "YOUR_GOOGLE_MAPS_API_KEY", GOOGLE_MAPS_BASE_URL);
            }
        }


        public static class RedeemYourPoints
        {
            public static string Redeem(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/points/redeem", paxid);
            }
        }
        /// <summary>
        /// Certificate purchase paths; ids and the purchase token are inserted as given.
        /// </summary>
        public static class PurchaseCerts
        {
            public static string InitPurchase(string paxid)
            {
                return string.Format("/api/rest/certificates/initiate-purchase/{0}", paxid);
            }
            public static string AvailableAmounts()
            {
                return string.Format("/api/rest/certificates/available-for-purchase");
            }
            public static string CancelPurchaseCerts(string purchaseToken)
            {
                return string.Format("/api/rest/certificates/cancel-purchase/{0}", purchaseToken);
            }
            /// <summary>
            /// paxid is a path segment, and categoryid is a query value.
            /// </summary>
            public static string CertQuantity(string paxid, string categoryid)
            {
                return string.Format("/api/rest/certificates/{0}/purchasable-certs-left?categoryId={1}", paxid, categoryid);
            }

            /// <summary>
            /// Host of the web checkout; a setting can point it elsewhere (null: chosen from BASE_URL).
            /// </summary>
            public static string BUY_CERTIFICATES_BASE_URL;

            /// <summary>
            /// Returns a full checkout address with url appended unescaped as its url query value.
            /// The host is BUY_CERTIFICATES_BASE_URL when set. Otherwise BASE_URL decides: any
            /// value containing -u selects the same host as UAT2_BASE_URL_FOR_BUYING_CERTIFICATES,
            /// and anything else selects the production host. For example, BASE_URL set to
            /// UAT_BASE_URL leads to the UAT2 checkout host.
            /// </summary>
            public static string URLBuySource(string url)
            {

                return (BUY_CERTIFICATES_BASE_URL ?? (BASE_URL.Contains("-u") || BASE_URL.Contains("-u2") ? "https://portal-u2.loyalty.example": "https://www.loyalty.example")) + "/data/iframe.html?url=" + url;
            }

        }

        /// <summary>
        /// Profile screen paths for participant details, contacts, preferences and attributes.
        /// </summary>
        public static class MyProfilePage
        {
            /// <summary>
            /// Both constants use ~ instead of a participant id.
            /// </summary>
            public const string ConsumerVerifyProfile = "/api/rest/consumer-verify-profile/~";
            public const string DeleteMyAccount = "/api/rest/users/~";
            public static string Participants(string paxid)
            {
                return string.Format("/api/rest/participants/{0}", paxid);
            }
            /// <summary>
            /// Returns the same path as Participants.
            /// </summary>
            public static string ParticipantsUpadate(string paxid)
            {
                return string.Format("/api/rest/participants/{0}", paxid);
            }
            public static string Phones(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/phones", paxid);
            }
            /// <summary>
            /// phoneTypeCode becomes the last segment, naming one phone record of the participant.
            /// </summary>
            public static string PhonesUpadate(string paxid, string phoneTypeCode)
            {
                return string.Format("/api/rest/participants/{0}/phones/{1}", paxid, phoneTypeCode);
            }
            public static string Emails(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/emails", paxid);
            }
            /// <summary>
            /// The second argument becomes the last segment, naming one email record.
            /// </summary>
            public static string EmailsUpdate(string paxid, string phoneTypeCode)
            {
                return string.Format("/api/rest/participants/{0}/emails/{1}", paxid, phoneTypeCode);
            }

            public static string ProgramsConsumer()
            {
                return string.Format("/api/rest/participants/~/programs/consumer");
            }

            public static string Addresses(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/addresses", paxid);
            }
            public static string AddressesUpdate(string paxid, string addressTypeCode)
            {
                return string.Format("/api/rest/participants/{0}/addresses/{1}", paxid, addressTypeCode);
            }
            /// <summary>
            /// Writes to the Enrollment attribute list, whereas saveMoreAboutMeAttributes targets
            /// the profile list of the same participant.
            /// </summary>
            public static string DOBAttributeItemUpdate(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/attributes/list/Enrollment", paxid);
            }
            public static string getCommunicationPreferences(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/communication-preferences-list", paxid);
            }
            /// <summary>
            /// Names one preference by id. postSaveCommunicationPreferences below stops after
            /// communication-preferences/ with no id.
            /// </summary>
            public static string saveCommunicationPreferences(string paxid, string id)
            {
                return string.Format("/api/rest/participants/{0}/communication-preferences/{1}", paxid, id);
            }
            public static string postSaveCommunicationPreferences(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/communication-preferences/ ", paxid);
            }
            /// <summary>
            /// Not under /api/rest: a path to a static JSON file, relative to whichever host the
            /// caller uses.
            /// </summary>
            public static string getQuestions()
            {
                return string.Format("/data/questions.json");
            }
            public static string getMoreAboutMeAttributes(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/attributes", paxid);
            }
            public static string saveMoreAboutMeAttributes(string paxid)
            {
                return string.Format("/api/rest/participants/{0}/attributes/list/profile", paxid);
            }
            public static string changePassword()
            {
                return string.Format("/api/rest/users/~/password");
            }
            /// <summary>
            /// Same path as getMoreAboutMeAttributes, but takes the id as a long.
            /// </summary>
            public static string Attributes(long paxid)
            {
                return string.Format("/api/rest/participants/{0}/attributes", paxid);
            }
            /// <summary>
            /// Builds on Attributes: SearchByAttributeName(42, "DOB") gives
            /// /api/rest/participants/42/attributes/?search=vfName==DOB. The name is not escaped.
            /// </summary>
            public static string SearchByAttributeName(long paxId, string attributeName)
            {
                return Attributes(paxId) + "/?search=vfName==" + attributeName;
            }
        }

        /// <summary>
        /// Paths for one-time sign-in by emailed link or SMS code.
        /// </summary>
        public static class OTP
        {
            public const string RequestLink = "/api/rest/magic-link";
            public const string RequestSMS = "/api/rest/otp-sms";

            /// <summary>
            /// The email becomes a path segment and requestType becomes the requestFrom query
            /// value; neither is escaped.
            /// </summary>
            public static string AvailableAuthMethods(string email, string requestType)
            {
                return "/api/rest/otp/methods/" + email + "?requestFrom=" + requestType;
            }

            /// <summary>
            /// methodId is sent as tvid here, but as phoneId in VerifySMS. In VerifySMS the SMS
            /// code travels in the token query value.
            /// </summary>
            public static string VerifyLink(string token, int methodId, string requestType)
            {
                return string.Format("/api/rest/verify-login?token={0}&tvid={1}&requestFrom={2}", token, methodId, requestType);
            }

            public static string VerifySMS(string code, int methodId, string requestType)
            {
                return string.Format("/api/rest/verify-login-sms?token={0}&phoneId={1}&requestFrom={2}", code, methodId, requestType);
            }
        }

        /// <summary>
        /// Survey paths keyed by participant, survey and attempt ids.
        /// </summary>
        public static class Surveys
        {
            public static string GetBySurveyId(string paxId, int surveyId)
            {
                return string.Format("/api/rest/participants/{0}/tests/{1}", paxId, surveyId);
            }
            public static string GetByAttemptId(string paxId, int surveyId, int attemptId)
            {
                return string.Format("/api/rest/participants/{0}/tests/{1}/attempts/{2}", paxId, surveyId, attemptId);
            }
            /// <summary>
            /// Built by concatenation, so a null statusCode gives an empty query value rather than
            /// an exception.
            /// </summary>
            public static string GetByResultStatus(string paxId, string statusCode)
            {
                return "/api/rest/participants/" + paxId + "/tests?testResultStatusTypeCode=" + statusCode;
            }
            /// <summary>
            /// Same path as GetByAttemptId; only the request the caller makes with it differs.
            /// </summary>
            public static string SubmitSurvey(string paxId, int surveyId, int attemptId)
            {
                return string.Format("/api/rest/participants/{0}/tests/{1}/attempts/{2}", paxId, surveyId, attemptId);
            }
            /// <summary>
            /// The group and survey names are appended verbatim as query values.
            /// </summary>
            public static string AddUserToSurveyGroup(string paxId, string groupName, string surveyName)
            {
                return "/api/rest/participants/" + paxId + "/add-group?groupName=" + groupName + "&surveyName=" + surveyName;
            }
        }
    }
}
