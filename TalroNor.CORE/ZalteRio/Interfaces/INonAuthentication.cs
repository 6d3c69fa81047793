/*
 * Declares the awaitable contract for account and sign-in work: enrollment, password and social
 * login, token login, logout, password reset, terms acceptance, and sign-in by emailed link or SMS
 * code. Several members return object, so callers must know the concrete result shape the
 * implementation produces.
 */
using System.Threading.Tasks;
using ZalteRio.Models.GeneralAuthentication;
using ZalteRio.Models.NonAuthentication;
using NonAuthentication = ZalteRio.Models.RequestObjects.NonAuthentication;
using TalroNor.CORE.Models.NonAuthentication;
using Enrollment = TalroNor.CORE.Models.RequestObjects.NonAuthentication.EnrollmentRequest;
using ZalteRio.Models.RequestObjects.NonAuthentication;

namespace ZalteRio.Interfaces
{
    public interface INonAuthentication
    {
        Task<object> SelfEnrollment(NonAuthentication.SelfEnrollmentRequest enrollmentRequest);
        Task<object> SelfSocialEnrollment(NonAuthentication.SelfEnrollmentRequest enrollmentRequest,string providerID);
        Task<LoginResponse> Login(Models.RequestObjects.UserLoginCredentials usrCredentials);
        Task<object> LoginJWT(string authToken);
        Task<AuthTokenDTOResponse> Logout();
        Task<LoginResponse> SocialMediaLogin(string providerID);
        Task<ValidTokenDTO> ValidateResetPasswordToken(string registrationToken);
        Task<AppValidationResponse> ValidateApplicationUpdate(string appNumber);
        Task<object> ResetPassword(ResetPasswordDTO newPasswordRequest);
        Task<EnrollmentResponse> Enrollment(Enrollment enrollmentRequest);
        Task<string> ForgotPassword(ForgotPasswordRequest forgotPasswordRequest);
        Task<int> ProgramIDForTandC(string programCode);
        Task<TermsCondition2EnrrollmentDTO> TermsContions2Enrroll(TermsCondition2EnrrollmentDTO forgotPasswordRequest, string paxID, string programID);
        Task<object> GetAvailableMethods(string email, string requestType);
        /// <summary>
        /// Fully qualified so the TalroNor.CORE OTPRequestDTO is used, not a same-named type from
        /// the imported ZalteRio namespaces.
        /// </summary>
        Task<object> RequestMagicLink(TalroNor.CORE.Models.NonAuthentication.OTPRequestDTO request);
        Task<object> RequestSMSCode(TalroNor.CORE.Models.NonAuthentication.OTPRequestDTO request);
        Task<object> VerifyMagicLink(string token, int methodId, string requestType);
        Task<object> VerifySMSCode(string code, int methodId, string requestType);
    }
}
