/*
 * Serves participant profile data from fixed JSON literals after a wait of Numbers.MockTime,
 * without calling out anywhere. Most read and update methods share one pipeline: wait, strip the
 * ")]}', " marker with RemoveSecurityChars, turn each null token into a one-space string with
 * ReplaceNull, then deserialize with Newtonsoft.Json into the model the method returns. The order
 * matters because the list literals are valid JSON only once the marker is gone. No method reads
 * its ids or request bodies. ParticipantUpdate, PhoneUpdate, EmailUpdate and AddressUpdate each
 * return the same record found in the result of the matching getter.
 */
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models.MyProfile;
using TalroNor.CORE.Models.RequestObjects.MyProfile;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.MyProfile;
using ZalteRio.Models.NonAuthentication;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ZalteRio.MockServices
{
    public partial class MockMyProfileService : IMyProfileService, INotifyPropertyChanged
    {
        public string MyHCPPracticeName { get ; set; }
        public PaxDTO Pax { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns null in place of a task, and paxId is not read; the next four members do the
        /// same with their arguments.
        /// </summary>
        public Task<List<PreferencesListResponse>> GetCommunicationsPreference(string paxId)
        {
            return null;
        }

        public Task<MoreAboutMeAttributes> GetMoreAboutMeAttributes(string paxId)
        {
            return null;
        }

        public Task<ProfileQuestions> GetQuestions()
        {
            return null;
        }

        public Task<PreferencesListResponse> SaveCommunicationsPreference(PreferencesListResponse body)
        {
            return null;
        }

        public Task<List<MoreAboutMeAttributes.AttributeItem>> SaveMoreAboutMeAttributes(string paxId, List<MoreAboutMeAttributes.AttributeItem> body)
        {
            return null;
        }

        public async Task<PaxDTO> GetParticipant(string paxId)
        {
            // The delay only shapes timing, so the caller sees a real asynchronous wait before the
            // fixed data arrives.
            await Task.Delay(Numbers.MockTime);

            // With Ignore, a JSON null leaves the target property at its default. Because
            // ReplaceNull runs first, these literals reach the deserializer with no null tokens
            // left.
            JsonSerializerSettings settings = new JsonSerializerSettings(); 
            settings.NullValueHandling = NullValueHandling.Ignore;

            string _response = @"{""paxId"":2264586,""languageCode"":""en"",""preferredLocale"":""en_US"",""controlNum"":""4873009689"",""firstName"":""alexTest"",""middleName"":null,""lastName"":""Sample"",""namePrefix"":null,""nameSuffix"":null,""companyName"":null,""alternateName"":null,""paxTypeCode"":""PERSON""}";
            // This literal has no marker, so RemoveSecurityChars returns it unchanged. ReplaceNull
            // then turns middleName, namePrefix and the other null fields into a single space.
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);
            PaxDTO data = JsonConvert.DeserializeObject<PaxDTO>(_response, settings);

            return data;
        }

        /// <summary>
        /// requestObject is discarded, and the result is the same participant that GetParticipant
        /// builds, typed as object.
        /// </summary>
        public async Task<object> ParticipantUpdate(string paxId, PaxDTO requestObject)
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            string _response = @"{""paxId"":2264586,""languageCode"":""en"",""preferredLocale"":""en_US"",""controlNum"":""4873009689"",""firstName"":""alexTest"",""middleName"":null,""lastName"":""Sample"",""namePrefix"":null,""nameSuffix"":null,""companyName"":null,""alternateName"":null,""paxTypeCode"":""PERSON""}";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            PaxDTO data = JsonConvert.DeserializeObject<PaxDTO>(_response, settings);

            return data;
        }

        public async Task<List<ProfilePhonesResponse>> GetPhone(string paxId)
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            // The list literal starts with the ")]}', " marker. Until RemoveSecurityChars strips
            // it the text is not valid JSON, so deserializing it first would throw.
            string _response = @")]}', [{""phoneId"":84304,""paxId"":2264586,""phone"":""5550100123"",""phoneExt"":null,""preferred"":""Y"",""phoneTypeCode"":""HOME""}]";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            // Yields a list holding one phone record, whose phoneExt is a one-space string.
            List<ProfilePhonesResponse> data = JsonConvert.DeserializeObject<List<ProfilePhonesResponse>>(_response, settings);

            return data;
        }

        /// <summary>
        /// phoneTypeCode and requestObject are ignored. The same phone record as in GetPhone comes
        /// back as a single object.
        /// </summary>
        public async Task<object> PhoneUpdate(string paxId, string phoneTypeCode, ProfilePhonesResponse requestObject)
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            // The single-object literal has no marker, so RemoveSecurityChars passes it through
            // untouched.
            string _response = @"{""phoneId"":84304,""paxId"":2264586,""phone"":""5550100123"",""phoneExt"":null,""preferred"":""Y"",""phoneTypeCode"":""HOME""}";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            ProfilePhonesResponse data = JsonConvert.DeserializeObject<ProfilePhonesResponse>(_response, settings);

            return data;
        }

        public async Task<List<ProfileMailsResponse>> GetEmail(string paxId)
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            string _response = @")]}', [{""emailId"":1120224,""paxId"":2264586,""emailAddress"":""alex.sample @mail.example"",""preferred"":""Y"",""emailTypeCode"":""HOME"",""verificationCode"":null}]";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            List<ProfileMailsResponse> data = JsonConvert.DeserializeObject<List<ProfileMailsResponse>>(_response, settings);

            return data;
        }

        /// <summary>
        /// The inputs are ignored, and the record is the one GetEmail returns. verificationCode
        /// arrives as a one-space string.
        /// </summary>
        public async Task<object> EmailUpdate(string paxId, string emailTypeCode, ProfileMailsResponse requestObject)
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            string _response = @"{""emailId"":1120224,""paxId"":2264586,""emailAddress"":""alex.sample @mail.example"",""preferred"":""Y"",""emailTypeCode"":""HOME"",""verificationCode"":null}";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            ProfileMailsResponse data = JsonConvert.DeserializeObject<ProfileMailsResponse>(_response, settings);

            return data;
        }

        public async Task<EnrollmentResponse> GetProgramsConsumer()
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            // This literal contains neither the marker nor null, so both helpers return it
            // unchanged.
            string _response = @"{""programId"":2,""paxId"":2264586,""isEnrolled"":true,""enrollDate"":""2019 - 11 - 21T16: 53:36.719Z"",""hasAcceptedTermsAndConditions"":true,""termsAndConditionsDate"":""2019 - 11 - 21T16: 53:36.719Z""}";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            EnrollmentResponse data = JsonConvert.DeserializeObject<EnrollmentResponse>(_response, settings);

            return data;
        }

        public async Task<List<ProfileAddressesResponse>> GetAddress(string paxId)
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            // After ReplaceNull, the six address lines, city, state and the other null fields
            // arrive as one-space strings, while zip and countryCode keep their values.
            string _response = @")]}', [{""addressId"":83205,""paxId"":2264586,""address1"":null,""address2"":null,""address3"":null,""address4"":null,""address5"":null,""address6"":null,""city"":null,""state"":null,""zip"":""56823"",""zip4"":null,""zip2"":null,""countryCode"":""US"",""code1Bypass"":""N"",""code1Status"":null,""addressTypeCode"":""HOME"",""preferred"":null}]";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            List<ProfileAddressesResponse> data = JsonConvert.DeserializeObject<List<ProfileAddressesResponse>>(_response, settings);

            return data;
        }

        /// <summary>
        /// Neither addressTypeCode nor requestObject is read. The result is the single address
        /// record from GetAddress.
        /// </summary>
        public async Task<object> AddressUpdate(string paxId, string addressTypeCode, ProfileAddressesResponse requestObject)
        {
            await Task.Delay(Numbers.MockTime);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            string _response = @"{""addressId"":83205,""paxId"":2264586,""address1"":null,""address2"":null,""address3"":null,""address4"":null,""address5"":null,""address6"":null,""city"":null,""state"":null,""zip"":""56823"",""zip4"":null,""zip2"":null,""countryCode"":""US"",""code1Bypass"":""N"",""code1Status"":null,""addressTypeCode"":""HOME"",""preferred"":null}";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            ProfileAddressesResponse data = JsonConvert.DeserializeObject<ProfileAddressesResponse>(_response, settings);

            return data;
        }

        /// <summary>
        /// Replace removes every occurrence of the six-character marker, not just a leading one.
        /// For example, ")]}', [{...}]" becomes "[{...}]". Without the trailing space the marker
        /// does not match and the text comes back as is. Null input throws on Contains.
        /// </summary>
        private string RemoveSecurityChars(string _response)
        {
            if (_response.Contains(")]}', "))
            {
                string newResponse = _response.Replace(@")]}', ", "");
                return newResponse;
            }
            else
            {
                return _response;
            }
        }

        /// <summary>
        /// This matches the bare four letters case-sensitively anywhere in the text. So "x":null
        /// becomes "x":" ", and a quoted value that contains those letters would be rewritten too.
        /// Text without them is returned unchanged.
        /// </summary>
        private string ReplaceNull(string _response)
        {
            if (_response.Contains("null"))
            {
                string newResponse = _response.Replace("null", "\" \"");
                return newResponse;
            }
            else
            {
                return _response;
            }

        }

        /// <summary>
        /// The passed attributes are ignored. The method returns a one-item list parsed from a
        /// marker-prefixed literal that holds no null.
        /// </summary>
        public async Task<object> DOBAttributeUpdate(string paxId, List<MoreAboutMeAttributes.AttributeItem> requestObject)
        {
            await Task.Delay(Numbers.MockTime);
             
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            string _response = @")]}', [{""id"":18049908,""ownerId"":2264616,""type"":""Enrollment"",""name"":""DOB"",""data"":""1969 -11-26"",""date"":""1969-11-26T00:00:00.000Z""}]";
            _response = RemoveSecurityChars(_response);
            _response = ReplaceNull(_response);

            List<MoreAboutMeAttributes.AttributeItem> data = JsonConvert.DeserializeObject<List<MoreAboutMeAttributes.AttributeItem>>(_response, settings);

           return data;
        }

        /// <summary>
        /// After the wait, an empty string is handed to the deserializer, and requestObject is
        /// never read.
        /// </summary>
        public async Task<string> ChangePassword(ChangePasswordRequest requestObject)
        {
            await Task.Delay(Numbers.MockTime);

           string  _response = string.Empty;

            string data = JsonConvert.DeserializeObject<string>(_response);

            return data;
        }

        /// <summary>
        /// An async method with no await, so it returns an already completed task without loading
        /// anything.
        /// </summary>
        public async Task LoadData()
        {
           
        }

        /// <summary>
        /// Returns null for every size.
        /// </summary>
        public string GetPictureUrl(int size)
        {
            return null;
        }

        /// <summary>
        /// Returns null in place of a task, whatever body is passed.
        /// </summary>
        public Task<PreferencesListResponse> PostSaveCommunicationsPreference(PreferencesListResponse body)
        {
            return null;
        }
    }
}
