/*
 * Declares the participant profile API: communication preferences, profile questions, extra
 * attributes, the participant record, phones, emails, addresses, programs, password change,
 * verification info and account deletion. IMyProfileService repeats these same methods alongside
 * its own state, without inheriting this interface.
 */
using TalroNor.CORE.Models.MyProfile;
using TalroNor.CORE.Models.RequestObjects.MyProfile;
using ZalteRio.Models.MyProfile;
using ZalteRio.Models.NonAuthentication;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces.Profile
{
    public interface IProfileAPIService
    {
        Task<List<PreferencesListResponse>> GetCommunicationsPreference(string paxId);
        /// <summary>
        /// PostSave and Save share one signature, each sending and returning a
        /// PreferencesListResponse.
        /// </summary>
        Task<PreferencesListResponse> PostSaveCommunicationsPreference(PreferencesListResponse body);
        Task<PreferencesListResponse> SaveCommunicationsPreference(PreferencesListResponse body);
        Task<ProfileQuestions> GetQuestions();
        Task<MoreAboutMeAttributes> GetMoreAboutMeAttributes(string paxId);
        Task<List<MoreAboutMeAttributes.AttributeItem>> SaveMoreAboutMeAttributes(string paxId, List<MoreAboutMeAttributes.AttributeItem> body);
        Task<PaxDTO> GetParticipant(string paxId);
        /// <summary>
        /// Returns dynamic like the other update calls, so members of the result are bound only at
        /// run time.
        /// </summary>
        Task<dynamic> ParticipantUpdate(string paxId, PaxDTO requestObject);
        Task<List<ProfilePhonesResponse>> GetPhone(string paxId);
        Task<dynamic> PhoneUpdate(string paxId, string phoneTypeCode, ProfilePhonesResponse requestObject);
        Task<List<ProfileMailsResponse>> GetEmail(string paxId);
        Task<dynamic> EmailUpdate(string paxId, string emailTypeCode, ProfileMailsResponse requestObject);
        Task<EnrollmentResponse> GetProgramsConsumer();
        Task<List<ProfileAddressesResponse>> GetAddress(string paxId);
        Task<dynamic> AddressUpdate(string paxId, string addressTypeCode, ProfileAddressesResponse requestObject);
        /// <summary>
        /// Takes the same AttributeItem list type that SaveMoreAboutMeAttributes sends.
        /// </summary>
        Task<dynamic> DOBAttributeUpdate(string paxId, List<MoreAboutMeAttributes.AttributeItem> requestObject);
        Task<string> ChangePassword(ChangePasswordRequest requestObject);
        Task<ConsumerVerifyProfileDTO> GetConsumerVerifyInfo();
        Task<dynamic> SetConsumerVerifyInfo(ConsumerVerifyProfileDTO data);
        /// <summary>
        /// paxId here is a long, unlike the string ids in the calls above.
        /// </summary>
        Task<PageDTO> SearchAttributeByName(long paxId, string attributeName);
        Task<AttributeDTO> CreateAttribute(long paxId, AttributeDTO data);
        Task<AttributeDTO> UpdateAttribute(long paxId, AttributeDTO data);
        Task<dynamic> DeleteMyAccount();
    }
}
