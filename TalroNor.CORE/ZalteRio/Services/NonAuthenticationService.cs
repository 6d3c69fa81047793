/*
 * Handles calls made before or around sign-in: enrollment, login, logout, password reset, terms
 * acceptance, app-version checks and one-time passcode flows. Each method posts, puts or gets
 * through BaseService, using a URL from Api.NonAuth or Api.OTP or a fixed path. SelfEnrollment and
 * Login run names through ValidateCNS first, so apart from admin they reach the server with the
 * CNS: prefix. The GetHeaders override adds device and push identifiers from the Pushwoosh
 * PushManager singleton to the login and self-enrollment requests.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using TalroNor.CORE.Models.NonAuthentication;
using ZalteRio.Base;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.GeneralAuthentication;
using ZalteRio.Models.NonAuthentication;
using ZalteRio.Models.RequestObjects;
using ZalteRio.Models.RequestObjects.NonAuthentication;
using Pushwoosh;

namespace ZalteRio.Services
{
    public class NonAuthenticationService : BaseService, INonAuthentication
    {
        public async Task<object> SelfEnrollment(SelfEnrollmentRequest enrollmentRequest)
        {
            // Both fields are rewritten in place on the caller's object, so paxDTO and sysUserDTO
            // must be non-null, and the caller sees the prefixed values after the call.
            enrollmentRequest.paxDTO.controlNum = ValidateCNS(enrollmentRequest.paxDTO.controlNum);
            enrollmentRequest.sysUserDTO.sysUserName = ValidateCNS(enrollmentRequest.sysUserDTO.sysUserName);
            return await PostAsync<Object>(Api.NonAuth.SelfEnrollment(), enrollmentRequest);
        }

        /// <summary>
        /// Prefixes a name with CNS: unless it already starts with that prefix in any letter case
        /// or equals admin ignoring case. For example, "jdoe" becomes "CNS:jdoe", "cns:jdoe" stays
        /// as it is, and "Admin" stays "Admin". The argument must not be null, because Equals is
        /// called on it.
        /// </summary>
        private string ValidateCNS(string userName)
        {
            if (userName.Equals("admin", StringComparison.OrdinalIgnoreCase)) {
                return userName;
            }

            if (userName.StartsWith("cns:".ToUpper(), StringComparison.OrdinalIgnoreCase))
            {
                return userName;
            }

            return "cns:".ToUpper() + userName;
        }

        protected override Dictionary<string, string> GetHeaders(string url, string authToken = null)
        {
            var headers = base.GetHeaders(url, authToken);

            // URLs are matched by exact string equality with the builders' output, so only these
            // two requests get the extra headers.
            if ((url == Api.NonAuth.Login()) || (url == Api.NonAuth.SelfEnrollment()))
            {
                // Dictionary.Add throws if the base headers already contain either key.
                headers.Add("deviceId", PushManager.Instance.HardwareId);
                headers.Add("pushToken", PushManager.Instance.PushToken);
            }

            return headers;
        }

        public async Task<LoginResponse> Login(UserLoginCredentials usrCredentials)
        {
            // Rewrites the caller's userName in place, then posts with a Platform header whose
            // value is Mobile.
            usrCredentials.userName = ValidateCNS(usrCredentials.userName);
            var headers = new Dictionary<string, string[]>();
            headers.Add("Platform", new string[] { "Mobile" });
            return await PostAsync<LoginResponse>(Api.NonAuth.Login(), usrCredentials,headerContent: headers);
        }

        public async Task<Object> LoginJWT(string authToken)
        {
            var headers = new Dictionary<string, string[]>();
            headers.Add("Platform", new string[] { "Mobile" });
            return await PostAsync<Object>(Api.NonAuth.LoginJWT(authToken), new { }, headerContent: headers);
        }

        public async Task<AuthTokenDTOResponse> Logout()
        {
            return await PostAsync<AuthTokenDTOResponse>("/api/rest/authenticate/logout", null,false);
        }

        public async Task<ValidTokenDTO> ValidateResetPasswordToken(string registrationToken)
        {
            return await GetAsync<ValidTokenDTO>(Api.NonAuth.ValidateResetPasswdToken(registrationToken));
        }

        public async Task<Object> ResetPassword(ResetPasswordDTO newPasswordRequest)
        {
            return await PutAsync<Object>(Api.NonAuth.ResetPassword(), newPasswordRequest);
        }

        public async Task<EnrollmentResponse> Enrollment(TalroNor.CORE.Models.RequestObjects.NonAuthentication.EnrollmentRequest enrollmentRequest)
        {
            // The program is fixed in the path rather than taken from the request.
            return await PutAsync<EnrollmentResponse>("/api/rest/participants/~/programs/2/enrollment", enrollmentRequest);
        }

        public async Task<string> ForgotPassword(TalroNor.CORE.Models.NonAuthentication.ForgotPasswordRequest forgotPasswordRequest)
        {
            return await PostAsync<string>(Api.NonAuth.AskForResetPassword(), forgotPasswordRequest);
        }

        public async Task<object> SelfSocialEnrollment(SelfEnrollmentRequest enrollmentRequest, string providerID)
        {
            // Unlike SelfEnrollment, this sends the request without passing controlNum or
            // sysUserName through ValidateCNS. The provider id goes into the URL.
            var headers = new Dictionary<string, string[]>();
            headers.Add("Platform", new string[] { "Mobile" });
            return await PostAsync<Object>(Api.NonAuth.SelfSocialEnrollment(providerID), enrollmentRequest, true, headers);
        }

        public async Task<LoginResponse> SocialMediaLogin(string providerID)
        {
            var headers = new Dictionary<string, string[]>();
            headers.Add("Platform", new string[] { "Mobile" });
            // Posts no body; only the provider id in the URL and the Platform header carry the
            // request.
            return await PostAsync<LoginResponse>(Api.NonAuth.SocialMediaLogin(providerID), null, true, headerContent:headers);
        }

        public async Task<TermsCondition2EnrrollmentDTO> TermsContions2Enrroll(TermsCondition2EnrrollmentDTO termsCondition2Enrrollment, string paxID, string programID)
        {
            return await PostAsync<TermsCondition2EnrrollmentDTO>(Api.NonAuth.TermsConditions2Enrollment(paxID, programID), termsCondition2Enrrollment, false);
        }

        public async Task<AppValidationResponse> ValidateApplicationUpdate(string appNumber)
        {
            return await GetAsync<AppValidationResponse>(Api.NonAuth.ValidateAppUpdate(appNumber));
        }

        public async Task<int> ProgramIDForTandC(string programCode)
        {
            return await GetAsync<int>(Api.NonAuth.TermsAndConditionProgramID(programCode));
        }

        public async Task<object> GetAvailableMethods(string email, string requestType)
        {
            // The email and request type go into the URL built by Api.OTP.AvailableAuthMethods,
            // and the reply is returned untyped as object.
            return await GetAsync<Object>(Api.OTP.AvailableAuthMethods(email,requestType));
        }

        public async Task<object> RequestMagicLink(OTPRequestDTO request)
        {
            // The magic-link and SMS requests post the same OTPRequestDTO to fixed paths. The two
            // Verify methods below post no body and instead place the token or code, the method id
            // and the request type in the URL.
            return await PostAsync<Object>("/api/rest/magic-link", request, false);
        }

        public async Task<object> RequestSMSCode(OTPRequestDTO request)
        {
            return await PostAsync<Object>("/api/rest/otp-sms", request, false);
        }

        public async Task<object> VerifyMagicLink(string token, int methodId, string requestType)
        {
            return await PostAsync<Object>(Api.OTP.VerifyLink(token, methodId, requestType), null, false);
        }

        public async Task<object> VerifySMSCode(string code, int methodId, string requestType)
        {
            return await PostAsync<Object>(Api.OTP.VerifySMS(code, methodId, requestType), null, false);
        }
    }
}
