/*
 * Runs the enrollment, login and password flows. It turns dictionaries supplied by the caller into
 * request objects for INonAuthentication and stores the returned auth token and pax id in secure
 * storage. Each public method catches every exception and reports failure as null, false or an
 * empty string, without logging. A password reset takes three steps: it sends the reset, reads an
 * auth token from a JObject reply, then stores the token and enrolls at the same time. After that
 * it starts removing the stored token.
 */
using TalroNor.CORE.Commons.Enums;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Enrollment;
using TalroNor.CORE.Models.NonAuthentication;
using TalroNor.CORE.Models.RequestObjects.NonAuthentication;
using TalroNor.Common.Enums;
using ZalteRio.Interfaces;
using ZalteRio.Models.GeneralAuthentication;
using ZalteRio.Models.NonAuthentication;
using ZalteRio.Models.RequestObjects;
using ZalteRio.Models.RequestObjects.NonAuthentication;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.CORE.Services.Enrollment
{
    public class EnrollmentService : IEnrollmentService
    {
        private readonly IMyProfileService _myProfile;
        private readonly INonAuthentication _nonAuthentication;
        private readonly ISecureStorageService _secureStorageService;

        public EnrollmentService(IMyProfileService myProfile, INonAuthentication nonAuthentication, ISecureStorageService secureStorageService)
        {
            _myProfile = myProfile;
            _nonAuthentication = nonAuthentication;
            _secureStorageService = secureStorageService;
        }

        /// <summary>
        /// Only delegates to the profile service; any failure is swallowed without a trace.
        /// </summary>
        public async Task LoadFavoriteSpecialist()
        {
            try
            {
                await _myProfile.LoadData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The dictionary must hold boxed ints under "paxId" and "programId"; a missing key or
        /// another boxed type throws on the cast, and the call is then silently skipped. The
        /// separate string arguments are passed to the service call unchanged.
        /// </summary>
        public async Task AcceptTermsAndConditionsFor(Dictionary<string, object> requestTermsData, string paxId, string programId)
        {
            try
            {
                var requestTermsDTO = new TermsCondition2EnrrollmentDTO()
                {
                    enrollDate = null,
                    hasAcceptedTermsAndConditions = true,
                    isEnrolled = true,
                    paxId = (int)requestTermsData["paxId"],
                    programId = (int)requestTermsData["programId"],
                    termsAndConditionsDate = null
                };

                await _nonAuthentication.TermsContions2Enrroll(requestTermsDTO, paxId, programId);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Passes the provider name straight through; returns null on any exception.
        /// </summary>
        public async Task<LoginResponse> UserEventResponse(string socialMediaType)
        {
            try
            {
                return await _nonAuthentication.SocialMediaLogin(socialMediaType);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns object: the service's response on success, or a boxed false on any exception, so
        /// callers must check the type of the result.
        /// </summary>
        public async Task<object> EnrollmentStatusResponseFor(Dictionary<string, object> requestData, string socialProviderId = null)
        {
            try
            {
                // May be null, or only partly filled, depending on where
                // CreateSelfEnrollmentRequest hit bad input.
                SelfEnrollmentRequest requestEnrollment = CreateSelfEnrollmentRequest(requestData);

                object response;

                // A null, empty or whitespace-only provider id selects plain self-enrollment;
                // anything else selects the social variant.
                if (string.IsNullOrWhiteSpace(socialProviderId))
                    response = await _nonAuthentication.SelfEnrollment(requestEnrollment);
                else
                    response = await _nonAuthentication.SelfSocialEnrollment(requestEnrollment, socialProviderId);

                return response;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The registration link token is checked through the reset-password token validation;
        /// returns null on any exception.
        /// </summary>
        public async Task<ValidTokenDTO> EnrollmentEmailLinkStatusValidationFor(string registrationToken)
        {
            try
            {
                return await _nonAuthentication.ValidateResetPasswordToken(registrationToken);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Expects the keys "newPassword" and "resetToken"; if either is missing the request built
        /// is null.
        /// </summary>
        public async Task<bool> ResetPasswordCallFor(Dictionary<string, string> resetPasswordRequestData)
        {
            try
            {
                var requestData = NewResetPasswordRequest(resetPasswordRequestData);
                AuthTokenDTOResponse authTokenObj = null;

                var response = await _nonAuthentication.ResetPassword(requestData);

                // Only a JObject reply is parsed; any other reply type leaves authTokenObj null
                // and the method returns false.
                if (response is JObject)
                    authTokenObj = (response as JObject).ToObject<AuthTokenDTOResponse>();

                if (authTokenObj?.authToken != null)
                {
                    var enrollmentRequest = NewEnrollmentRequest();

                    // True is returned only after both the token write and the enrollment call
                    // have completed without throwing.
                    await UpdateSecureStorageFromPasswordResetCall(authTokenObj, enrollmentRequest);

                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True only if login returned a response and both storage writes finished; an exception in
        /// either step gives false.
        /// </summary>
        public async Task<bool> EnrollmentLoginFor(UserLoginCredentials loginCredentials)
        {
            try
            {
                LoginResponse userResponse = await _nonAuthentication.Login(loginCredentials);

                if (userResponse != null)
                {
                    await SaveUserInfoKeys(userResponse);
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<string> ForgotPasswordCallFor(string userEmail)
        {
            try
            {
                // The address the user entered is sent as userName, and the email field is sent
                // empty.
                var request = new ForgotPasswordRequest()
                {
                    email = string.Empty,
                    userName = userEmail
                };
                var response = await _nonAuthentication.ForgotPassword(request);

                return response;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the text of the first event, "" when that text is empty, or "ERROR" when events
        /// is null, empty or otherwise fails to read.
        /// </summary>
        private string EventConverter(LoginResponse response)
        {
            try
            {
                return string.IsNullOrEmpty(response.events[0].ToString()) ? "" : response.events[0].ToString();
            }
            catch (Exception)
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Requires the keys dob (DateTime), gender (GenderEnum), firstName, lastName, email,
        /// zipCode, phoneNumber and smsAuthorization (bool), all boxed with those exact types, plus
        /// programId (int). A missing key or wrong type before the object is assigned leaves the
        /// result null.
        /// </summary>
        private SelfEnrollmentRequest CreateSelfEnrollmentRequest(Dictionary<string, object> requestData)
        {
            SelfEnrollmentRequest requestEnrollment = null;

            try
            {
                // Captured once, so the PROFILE_VERIFIED data and date carry the same instant.
                var nowDate = DateTime.Now;
                var birthdayDate = (DateTime)requestData["dob"];
                var genderEnum = (GenderEnum)requestData["gender"];
                // Uses the enum member's name in lower case; an undefined value gives a null name,
                // so ToLower throws and the result stays null.
                var gender = Enum.GetName(typeof(GenderEnum), genderEnum).ToLower();
                requestEnrollment = new SelfEnrollmentRequest()
                {
                    paxDTO = new PaxDTORequest()
                    {
                        firstName = (string)requestData["firstName"],
                        lastName = (string)requestData["lastName"],
                        paxTypeCode = "PERSON",
                        controlNum = (string)requestData["email"]
                    },
                    sysUserDTO = new SysUserDTORequest()
                    {
                        sysUserName = (string)requestData["email"]
                    },
                    emailDTO = new EmailDTORequest()
                    {
                        emailAddress = (string)requestData["email"]
                    },
                    addressDTOList = new List<AddressDTOListRequest>
                    {
                     new AddressDTOListRequest()
                     {
                            // The email value is reused above as controlNum, user name and email
                            // address; the address itself carries only the zip code.
                            zip = (string)requestData["zipCode"],
                            address1 = string.Empty,
                            countryCode = "US",
                            addressTypeCode = "HOME",
                            code1Bypass = "N"
                        }
                    },
                    phoneDTOList = new List<PhoneDTOListRequest>
                    {
                     new PhoneDTOListRequest()
                     {
                            // Dashes are stripped, so "555-123-4567" becomes "5551234567".
                            phone = ((string)requestData["phoneNumber"]).Replace("-", string.Empty),
                            preferred = "Y",
                            phoneTypeCode = "HOME"
                 }
                    },
                    attributeDTOList = new List<AttributeDTOListRequest>()
                    {
                        new AttributeDTOListRequest
                        {
                            // In these format strings T and Z are copied as literal characters;
                            // the DateTime is not converted to UTC, so the text shows its own
                            // clock time followed by Z.
                            name = "DOB",
                            data = birthdayDate.ToString("yyyy-MM-dd"),
                            date = birthdayDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
                        },
                        new AttributeDTOListRequest
                        {
                            name = "Gender",
                            data = gender,
                            date = null
                        },
                        new AttributeDTOListRequest
                        {
                            name = "Authorize_SMS",
                            data = (bool)requestData["smsAuthorization"],
                            date = null
                        },
                        new AttributeDTOListRequest
                        {
                            name = "REGISTRATION_SOURCE",
                            data = "MOBILE_2FA",
                            date = null
                        },
                        new AttributeDTOListRequest
                        {
                            name = "PROFILE_VERIFIED",
                            data = nowDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                            date = nowDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
                        }
                    },
                    programEnrollmentDTOList = new List<ProgramEnrollmentDTOListRequest>()
                    {
                        new ProgramEnrollmentDTOListRequest()
                        {
                            // Enrolls into the single given program with terms marked as accepted.
                            hasAcceptedTermsAndConditions = true,
                            isEnrolled = true,
                            programId = (int)requestData["programId"]
                        }
                    }
                };

                // From here on requestEnrollment is already assigned, so a failure below (for
                // example a non-string refCode) returns a partly built request instead of null.
                if (requestData.TryGetValue("refCode", out object referCode)
                    && !string.IsNullOrWhiteSpace((string)referCode))
                {
                    requestEnrollment.attributeDTOList.Add(new AttributeDTOListRequest
                    {
                        name = "REFERRAL_CODE",
                        data = (string)referCode,
                        date = null
                    });
                }

                // The password is optional; when the key is absent, sysUserDTO.password is left
                // unset.
                if (requestData.TryGetValue("password", out object pwd))
                    requestEnrollment.sysUserDTO.password = (string)pwd;
            }
            catch (Exception)
            {
            }

            return requestEnrollment;
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException, which turns into a null request.
        /// </summary>
        private ResetPasswordDTO NewResetPasswordRequest(Dictionary<string, string> requestData)
        {
            try
            {
                var requestResetPassword = new ResetPasswordDTO()
                {
                    NewPassword = requestData["newPassword"],
                    ResetToken = requestData["resetToken"]
                };

                return requestResetPassword;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private EnrollmentRequest NewEnrollmentRequest()
        {
            try
            {
                return new EnrollmentRequest()
                {
                    HasAcceptedTermsAndConditions = true,
                    IsEnrolled = true
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Catches nothing, so failures reach the caller's catch. A null pax throws before the
        /// await, after the authToken write has already started.
        /// </summary>
        private async Task SaveUserInfoKeys(LoginResponse credentials)
        {
            var setAuthTokenTask = _secureStorageService.SetAsync("authToken", credentials.authToken);
            var setPaxIdKeyTask = _secureStorageService.SetAsync("paxId", credentials.pax.paxId.ToString());

            await Task.WhenAll(new List<Task>() { setAuthTokenTask, setPaxIdKeyTask });
        }

        /// <summary>
        /// Stores the reset token and sends the enrollment at the same time, waiting for both
        /// before going on.
        /// </summary>
        private async Task UpdateSecureStorageFromPasswordResetCall(AuthTokenDTOResponse resetResponse, EnrollmentRequest enrollmentRequest)
        {
            var setAuthTokenTask = _secureStorageService.SetAsync("authToken", resetResponse.authToken);

            var enrollmentTask = _nonAuthentication.Enrollment(enrollmentRequest);

            await Task.WhenAll(new List<Task>() { setAuthTokenTask, enrollmentTask });

            // The removal is started but not awaited, so the returned task completes without
            // waiting for it.
            _secureStorageService.RemoveAsync("authToken");
        }
    }
}
