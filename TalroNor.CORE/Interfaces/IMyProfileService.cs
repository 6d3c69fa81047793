/*
 * Holds the current participant's profile state and declares the profile calls. It repeats every
 * method of IProfileAPIService with the same signatures but does not inherit that interface, so a
 * change to one must be copied to the other by hand. It extends INotifyPropertyChanged, so
 * implementations can notify listeners when MyHCPPracticeName, PaxId or Pax change. LoadData and
 * ClearData take no arguments and return no value.
 */
using TalroNor.CORE.Models.MyProfile;
using TalroNor.CORE.Models.RequestObjects.MyProfile;
using ZalteRio.Models.MyProfile;
using ZalteRio.Models.NonAuthentication;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces
{
    public interface IMyProfileService : INotifyPropertyChanged
    {
        string MyHCPPracticeName { get; set; }
        string PaxId { get; set; }
        PaxDTO Pax { get; set; }
        Task LoadData();
        Task ClearData();
        /// <summary>
        /// Callers that omit size get 70.
        /// </summary>
        string GetPictureUrl(int size = 70);
        Task<List<PreferencesListResponse>> GetCommunicationsPreference(string paxId);
        Task<PreferencesListResponse> PostSaveCommunicationsPreference(PreferencesListResponse body);
        Task<PreferencesListResponse> SaveCommunicationsPreference(PreferencesListResponse body);
        Task<ProfileQuestions> GetQuestions();
        Task<MoreAboutMeAttributes> GetMoreAboutMeAttributes(string paxId);
        Task<List<MoreAboutMeAttributes.AttributeItem>> SaveMoreAboutMeAttributes(string paxId, List<MoreAboutMeAttributes.AttributeItem> body);
        Task<PaxDTO> GetParticipant(string paxId);
        /// <summary>
        /// Returns dynamic, as do the other update calls, so members of the result are resolved
        /// only at run time.
        /// </summary>
        Task<dynamic> ParticipantUpdate(string paxId, PaxDTO requestObject);
        Task<List<ProfilePhonesResponse>> GetPhone(string paxId);
        Task<dynamic> PhoneUpdate(string paxId, string phoneTypeCode, ProfilePhonesResponse requestObject);
        Task<List<ProfileMailsResponse>> GetEmail(string paxId);
        Task<dynamic> EmailUpdate(string paxId, string emailTypeCode, ProfileMailsResponse requestObject);
        Task<EnrollmentResponse> GetProgramsConsumer();
        Task<List<ProfileAddressesResponse>> GetAddress(string paxId);
        Task<dynamic> AddressUpdate(string paxId, string addressTypeCode, ProfileAddressesResponse requestObject);
        Task<dynamic> DOBAttributeUpdate(string paxId, List<MoreAboutMeAttributes.AttributeItem> requestObject);
        Task<string> ChangePassword(ChangePasswordRequest requestObject);
        Task<ConsumerVerifyProfileDTO> GetConsumerVerifyInfo();
        Task<dynamic> SetConsumerVerifyInfo(ConsumerVerifyProfileDTO data);
        /// <summary>
        /// These three attribute calls take paxId as a long, while the other calls take it as a
        /// string.
        /// </summary>
        Task<PageDTO> SearchAttributeByName(long paxId, string attributeName);
        Task<AttributeDTO> CreateAttribute(long paxId, AttributeDTO data);
        Task<AttributeDTO> UpdateAttribute(long paxId, AttributeDTO data);
        Task<dynamic> DeleteMyAccount();
    }
}
