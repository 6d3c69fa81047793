/*
 * Implements INonAuthentication without any network access. The enrollment, login and password
 * methods wait Numbers.MockTime and then return fixed data. That data is either parsed by Json.NET
 * from a constant JSON string into the interface's model types, or built directly in code. These
 * methods never read their request arguments, so each returns the same result whatever is passed.
 * Deriving from BaseService lets it be used wherever that base type is expected.
 */
using System;
using Newtonsoft.Json;
using ZalteRio.Base;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using Newtonsoft.Json.Linq;

using ZalteRio.Models.NonAuthentication;
using ZalteRio.Models.GeneralAuthentication;
using System.Threading.Tasks;
using ZalteRio.Models.RequestObjects.NonAuthentication;
using System.Net.Http;
using ZalteRio.Models.RequestObjects;
using TalroNor.CORE.Models.NonAuthentication;
using TalroNor.CORE.Models.RequestObjects.NonAuthentication;

namespace ZalteRio.MockServices
{
    public class MockNonAuthenticationService : BaseService, INonAuthentication
    {
        /// <summary>
        /// The interface types the result as object, but the value is a SelfEnrollmentResponse, so
        /// callers must cast it. In the verbatim string, each doubled quote stands for one quote
        /// character.
        /// </summary>
        public async Task<object> SelfEnrollment(SelfEnrollmentRequest enrollmentRequest)
        {
            await Task.Delay(Numbers.MockTime);

            const string response = @"{""paxDTO"":{""paxId"":2545833,""languageCode"":""en"",""preferredLocale"":""en_US"",""controlNum"":""7291475080"",""firstName"":""Jane"",""middleName"":null,""lastName"":""Doe"",""namePrefix"":null,""nameSuffix"":null,""companyName"":null,""alternateName"":null,""paxTypeCode"":""PERSON""},""sysUserDTO"":{""sysUserId"":null,""paxId"":2545833,""sysUserName"":""jane.doe@mail.example"",""statusDate"":null,""statusTypeCode"":""NEW"",""sysUserPasswordDate"":null,""password"":null},""emailDTO"":{""emailId"":null,""paxId"":2545833,""emailAddress"":""jane.doe^@mail.example"",""preferred"":""Y"",""emailTypeCode"":""HOME"",""verificationCode"":null},""addressDTOList"":[{""addressId"":null,""paxId"":2545833,""address1"":null,""address2"":null,""address3"":null,""address4"":null,""address5"":null,""address6"":null,""city"":null,""state"":null,""zip"":""20196"",""zip4"":null,""zip2"":null,""countryCode"":""US"",""code1Bypass"":""N"",""code1Status"":null,""addressTypeCode"":""HOME"",""preferred"":null}],""phoneDTOList"":[{""phoneId"":null,""paxId"":2545833,""phone"":""5550100000"",""phoneExt"":null,""preferred"":""Y"",""phoneTypeCode"":""HOME""}],""attributeDTOList"":[{""id"":null,""ownerId"":2545833,""type"":""Enrollment"",""name"":""DOB"",""data"":""1990-01-01"",""date"":""1990-01-01T00:00:00.000Z""},{""id"":null,""ownerId"":2545833,""type"":""Enrollment"",""name"":""Gender"",""data"":""male"",""date"":null},{""id"":null,""ownerId"":2545833,""type"":""Enrollment"",""name"":""Authorize_SMS"",""data"":""true"",""date"":null},{""id"":null,""ownerId"":2545833,""type"":""Enrollment"",""name"":""REFERRAL_CODE"",""data"":""\register"",""date"":null},{""id"":null,""ownerId"":2545833,""type"":""Enrollment"",""name"":""Neurotoxin_Treatment"",""data"":""no"",""date"":null},{""id"":null,""ownerId"":2545833,""type"":""Enrollment"",""name"":""Filler_Treatment"",""data"":""no"",""date"":null},{""id"":null,""ownerId"":2545833,""type"":""Enrollment"",""name"":""Brilliant_Distinctions_Member"",""data"":""no"",""date"":null}],""programEnrollmentDTOList"":[]}";

            // The JSON is parsed again on every call, so each caller gets a fresh object it may
            // modify.
            var responseJSON_Attribute = JsonConvert.DeserializeObject<SelfEnrollmentResponse>(response);
            return responseJSON_Attribute;
        }

        /// <summary>
        /// The returned LoginResponse carries the constant MOCK_AUTH_TOKEN, both as authToken and
        /// under attributes, so any code that forwards the token sends that fixed value.
        /// </summary>
        public async Task<LoginResponse> Login(UserLoginCredentials usrCredentials)
        {
            await Task.Delay(Numbers.MockTime);

            const string response = @"{""authToken"":""MOCK_AUTH_TOKEN"",""userName"":""CNS:john.smith@mail.example"",""roles"":[""ROLE_FENVENOR:CONSUMER""],""operations"":[""POINTS-EXTENSION""],""pax"":{""paxId"":2510724,""languageCode"":""en"",""preferredLocale"":""en_US"",""controlNum"":""2123546311"",""firstName"":""john"",""middleName"":null,""lastName"":""smith"",""namePrefix"":null,""nameSuffix"":null,""companyName"":null,""alternateName"":null,""paxTypeCode"":""PERSON""},""locked"":false,""impersonated"":false,""impersonatorPax"":null,""impersonatorRoles"":[],""impersonatorOperations"":[],""environment"":""development"",""events"":[],""attributes"":{""PaxGroupIds"":[1405188],""AuthToken"":""MOCK_AUTH_TOKEN"",""LAST_LOGIN_DATE"":""2019-10-28T16:53:26.901Z""},""newUser"":false}";
            var responseJSON_Attribute = JsonConvert.DeserializeObject<LoginResponse>(response);
            return responseJSON_Attribute;
        }

        /// <summary>
        /// registrationToken is ignored; the canned reply has a userName and an email consisting of
        /// a single space.
        /// </summary>
        public async Task<ValidTokenDTO> ValidateResetPasswordToken(string registrationToken)
        {
            await Task.Delay(Numbers.MockTime);

            const string response = "{\"userName\":\"o@o.o\",\"email\":\" \"}";
            // NullValueHandling.Ignore leaves a property at its default when the JSON holds null
            // instead of assigning null; this reply contains no nulls.
            var serializSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            var responseJSON_Attribute = JsonConvert.DeserializeObject<ValidTokenDTO>(response, serializSettings);
            return responseJSON_Attribute;
        }

        /// <summary>
        /// Returns an AuthTokenDTOResponse through Task&lt;object&gt;, so callers must cast before
        /// reading authToken.
        /// </summary>
        public async Task<object> ResetPassword(ResetPasswordDTO newPasswordRequest)
        {
            await Task.Delay(Numbers.MockTime);

            const string response = @"{""authToken"":""MOCK_AUTH_TOKEN""}";
            var serializSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            var responseJSON_Attribute = JsonConvert.DeserializeObject<AuthTokenDTOResponse>(response, serializSettings);
            return responseJSON_Attribute;
        }

        /// <summary>
        /// Built in code rather than parsed from JSON; the two dates are supplied as string
        /// literals.
        /// </summary>
        public async Task<EnrollmentResponse> Enrollment(EnrollmentRequest enrollmentRequest)
        {
            await Task.Delay(Numbers.MockTime);
            
            var resp = new EnrollmentResponse
            {
                programId = 2,
                paxId = 2264641,
                isEnrolled = true,
                enrollDate = "2019-12-06T21:45:44.047Z",
                hasAcceptedTermsAndConditions = true,
                termsAndConditionsDate = "2019-12-07T01:06:08.166Z"
            };
            return resp;
        }

        /// <summary>
        /// Completes with an empty string, since the verbatim literal @"" has no content.
        /// </summary>
        public async Task<string> ForgotPassword(ForgotPasswordRequest forgotPasswordRequest)
        {
            await Task.Delay(Numbers.MockTime);

            const string response = @"";
            return response;
        }

        public Task<object> SelfSocialEnrollment(SelfEnrollmentRequest enrollmentRequest, string providerID)
        {
            return null;
        }

        public Task<LoginResponse> SocialMediaLogin(string providerID)
        {
            return null;
        }

        public Task<TermsCondition2EnrrollmentDTO> TermsContions2Enrroll(TermsCondition2EnrrollmentDTO forgotPasswordRequest, string paxID, string programID)
        {
            return null;
        }

        public Task<AppValidationResponse> ValidateApplicationUpdate(string appNumber)
        {
            return null;
        }

        public Task<int> ProgramIDForTandC(string programCode)
        {
            return null;
        }
        public Task<object> LoginJWT(string authToken)
        {
            return null;
        }

        public Task<object> GetAvailableMethods(string email)
        {
            return null;
        }

        public Task<object> RequestMagicLink(OTPRequestDTO request)
        {
            return null;
        }

        public Task<object> RequestSMSCode(OTPRequestDTO request)
        {
            return null;
        }

        public Task<object> VerifyMagicLink(string token, int methodId)
        {
            return null;
        }

        public Task<object> VerifySMSCode(string code, int methodId)
        {
            return null;
        }

        public Task<object> GetAvailableMethods(string email, string requestType)
        {
            return null;
        }

        public Task<object> VerifyMagicLink(string token, int methodId, string requestType)
        {
            return null;
        }

        public Task<object> VerifySMSCode(string code, int methodId, string requestType)
        {
            return null;
        }

        public Task<AuthTokenDTOResponse> Logout()
        {
            return null;
        }
    }
}
