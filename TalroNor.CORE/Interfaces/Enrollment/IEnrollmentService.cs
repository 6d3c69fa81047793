/*
 * Declares the enrollment calls: terms acceptance, status checks, email link token validation,
 * password reset and forgot-password requests, login, and loading the favorite specialist.
 */
using ZalteRio.Models.NonAuthentication;
using ZalteRio.Models.RequestObjects;
using ZalteRio.Models.RequestObjects.NonAuthentication;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces.Enrollment
{
    public interface IEnrollmentService
    {
        Task LoadFavoriteSpecialist();
        Task AcceptTermsAndConditionsFor(Dictionary<string, object> requestTermsData, string paxId, string programId);
        Task<LoginResponse> UserEventResponse(string socialMediaType);
        /// <summary>
        /// socialProviderId defaults to null, and the result is typed object, so callers must cast
        /// it.
        /// </summary>
        Task<object> EnrollmentStatusResponseFor(Dictionary<string, object> requestData, string socialProviderId = default);
        Task<ValidTokenDTO> EnrollmentEmailLinkStatusValidationFor(string registrationToken);
        Task<bool> ResetPasswordCallFor(Dictionary<string, string> resetPasswordRequestData);
        Task<bool> EnrollmentLoginFor(UserLoginCredentials loginCredentials);
        Task<string> ForgotPasswordCallFor(string userEmail);
    }
}
