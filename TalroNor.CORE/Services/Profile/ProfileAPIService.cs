using System.Threading.Tasks;
using TalroNor.CORE.Interfaces.Profile;
using static ZalteRio.Commons.Api;
using System.Collections.Generic;
using TalroNor.CORE.Commons;
using Prism.Services;
using System.Net.Http;
using ZalteRio.Models.MyProfile;
using TalroNor.CORE.Models.MyProfile;
using ZalteRio.Models.NonAuthentication;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using System.Linq;
using TalroNor.CORE.Models.RequestObjects.MyProfile;
using ZalteRio.Base;

namespace TalroNor.CORE.Services.Profile
{
	/// <summary>
	/// This is a thin wrapper over the profile REST endpoints. Each method maps to one request, and
	/// results and failures come straight from the BaseService helpers.
	/// </summary>
	public class ProfileAPIService : BaseService, IProfileAPIService
	{
		public ProfileAPIService()
		{
		}

		/// <summary>
		/// Get the profile further info / questions tile and list
		/// </summary>
		public async Task<ProfileQuestions> GetQuestions() => await GetAsync<ProfileQuestions>(MyProfilePage.getQuestions());

		public async Task<List<PreferencesListResponse>> GetCommunicationsPreference(string paxId) => 
			await GetAsync<List<PreferencesListResponse>>(MyProfilePage.getCommunicationPreferences(paxId));

		public async Task<PreferencesListResponse> PostSaveCommunicationsPreference(PreferencesListResponse body) => 
			await PostAsync<PreferencesListResponse>(MyProfilePage.postSaveCommunicationPreferences(body.paxId.ToString()), body);

		/// <summary>
		/// The update URL takes both paxId and id from the body, so both must be set.
		/// PostSaveCommunicationsPreference above creates the entry and needs only paxId.
		/// </summary>
		public async Task<PreferencesListResponse> SaveCommunicationsPreference(PreferencesListResponse body) =>
			await PutAsync<PreferencesListResponse>(MyProfilePage.saveCommunicationPreferences(body.paxId.ToString(), body.id.ToString()), body);

		public async Task<MoreAboutMeAttributes> GetMoreAboutMeAttributes(string paxId) => await GetAsync<MoreAboutMeAttributes>(ZalteRio.Commons.Api.MyProfilePage.getMoreAboutMeAttributes(paxId));

		/// <summary>
		/// Save the more about me attributes
		/// </summary>
		public async Task<List<MoreAboutMeAttributes.AttributeItem>> SaveMoreAboutMeAttributes(string paxId, List<MoreAboutMeAttributes.AttributeItem> body) =>
				await PostAsync<List<MoreAboutMeAttributes.AttributeItem>>(MyProfilePage.saveMoreAboutMeAttributes(paxId), body, null, null);
		/// <summary>
		/// Get participant info
		/// </summary>
		public async Task<PaxDTO> GetParticipant(string paxId) => await GetAsync<PaxDTO>(MyProfilePage.Participants(paxId)); 
		/// <summary>
		/// Participant Info Update
		/// Valid Names, Username, and Birth Date can be submitted to update by this endpoint.
		/// </summary>
		public async Task<object> ParticipantUpdate(string paxId, PaxDTO requestObject) => await PutAsync<object>(MyProfilePage.ParticipantsUpadate(paxId), requestObject);
		#region Phone Info
		/// <summary>
		/// Get participant Phones
		/// </summary>
		public async Task<List<ProfilePhonesResponse>> GetPhone(string paxId) => await GetAsync<List<ProfilePhonesResponse>>(MyProfilePage.Phones(paxId));
		/// <summary>
		/// Participant Phone Update.
		/// PhoneId must be retrieved from the Phone List response.
		/// **Valid Phone Type Codes are: [HOME,WORK CELL,PERSONAL CELL,WORK,MOBILE,COTELCO,SMS,HOSTESS]**
		/// </summary>
		public async Task<object> PhoneUpdate(string paxId, string phoneTypeCode, ProfilePhonesResponse requestObject)
		{
			// A phoneId of 0 is taken to mean a phone not yet saved, so it is created with a POST.
			// A null requestObject makes the comparison false, so it goes to the PUT branch.
			if (requestObject?.phoneId == 0)
			{
				return await PostAsync<object>(MyProfilePage.Phones(paxId), requestObject);
			}
			// An existing phone is updated at a URL keyed by the type code, not by phoneId, so
			// phoneTypeCode has to match the phone being sent.
			return await PutAsync<object>(MyProfilePage.PhonesUpadate(paxId, phoneTypeCode), requestObject);
		}
		#endregion


		#region Email Address
		/// <summary>
		/// Get participant Email
		/// </summary>
		public async Task<List<ProfileMailsResponse>> GetEmail(string paxId) => await GetAsync<List<ProfileMailsResponse>>(MyProfilePage.Emails(paxId));
		/// <summary>
		/// Participant Email Update.
		/// EmailId must be retrieved from the Email List response.
		/// **Valid Email Type Codes are:
		/// [PERSONAL,BUSINESS]**
		/// </summary>
		public async Task<object> EmailUpdate(string paxId, string emailTypeCode, ProfileMailsResponse requestObject) => await PutAsync<object>(MyProfilePage.EmailsUpdate(paxId, emailTypeCode), requestObject);
		#endregion

		public async Task<EnrollmentResponse> GetProgramsConsumer() => await GetAsync<EnrollmentResponse>(MyProfilePage.ProgramsConsumer());

		#region Address
		/// <summary>
		/// Get participant Addresses
		/// </summary>
		public async Task<List<ProfileAddressesResponse>> GetAddress(string paxId) => await GetAsync<List<ProfileAddressesResponse>>(MyProfilePage.Addresses(paxId));
		/// <summary>
		/// Participant Address Update.
		/// AddressId must be retrieved from the Address List response.
		/// **Valid Addresses Type Codes are:
		/// [PERSONAL,BUSINESS,BILLING]**
		/// </summary>

		public async Task<object> AddressUpdate(string paxId, string addressTypeCode, ProfileAddressesResponse requestObject)
		{
			// An addressId of 0 marks a new address, which is created with a POST. A null
			// requestObject compares unequal to 0 and falls through to the update.
			if (requestObject?.addressId == 0)
			{
				return await PostAsync<object>(MyProfilePage.Addresses(paxId), requestObject);
			}
			else
			{
				// The update URL is built from addressTypeCode, so the code has to match the
				// address in the body.
				return await PutAsync<object>(MyProfilePage.AddressesUpdate(paxId, addressTypeCode), requestObject);
			}
		}
		#endregion

		/// <summary>
		/// Date Of Birth Update. Attribute Item Id must be retrieved from the More About Me List response.
		/// **Valid Attribute Item Types are:
		/// [DATE_OF_BIRTH,DOOR_PORTAL]** 
		/// </summary>
		public async Task<object> DOBAttributeUpdate(string paxId, List<MoreAboutMeAttributes.AttributeItem> requestObject) => await PutAsync<object>(MyProfilePage.DOBAttributeItemUpdate(paxId), requestObject);

		///<summary>
		///Change the user password
		///</summary>
		public async Task<string> ChangePassword(ChangePasswordRequest requestObject) => await PutAsync<string>(MyProfilePage.changePassword(),requestObject);
		/// <summary>
		/// Get consumer verify information
		/// </summary>
		public async Task<ConsumerVerifyProfileDTO> GetConsumerVerifyInfo() => await GetAsync<ConsumerVerifyProfileDTO>("/api/rest/consumer-verify-profile/~");

		/// <summary>
		/// Update/Insert(for the first time) consumer verify information
		/// </summary>
		public async Task<object> SetConsumerVerifyInfo(ConsumerVerifyProfileDTO data) => await PutAsync<object>("/api/rest/consumer-verify-profile/~", data);

		/// <summary>
		/// Search an attribute by its name
		/// </summary>
		public async Task<PageDTO> SearchAttributeByName(long paxId, string attributeName) => await GetAsync<PageDTO>(MyProfilePage.SearchByAttributeName(paxId, attributeName));

		/// <summary>
		/// Create a new Attribute
		/// </summary>
		public async Task<AttributeDTO> CreateAttribute(long paxId, AttributeDTO data) => await PostAsync<AttributeDTO>(MyProfilePage.Attributes(paxId), data);

		/// <summary>
		/// Update an Attribute
		/// </summary>
		public async Task<AttributeDTO> UpdateAttribute(long paxId, AttributeDTO data)
		{
			var baseUrl = MyProfilePage.Attributes(paxId);
			// The attribute id is appended to the collection URL, so data.Id must already hold the
			// server id. If it is null the URL ends in a bare slash.
			var url = $"{baseUrl}/{data.Id}";
			return await PutAsync<AttributeDTO>(url, data);
		}
		/// <summary>
		/// This deletes the account of the user on the current session, not one picked by paxId.
		/// </summary>
		public async Task<object> DeleteMyAccount() => await DeleteAsync<object>("/api/rest/users/~");

	}
}
