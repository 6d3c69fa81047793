/*
 * Caches a signed-in member's profile and exposes it through getters and update calls backed by
 * IMyProfileService. Reads fill private caches on first use: the personal-information bundle, the
 * attribute list in MoreAboutMe, and the communication preferences. Later reads come from these
 * caches until ClearPersonalData resets them. The personal-information and email updates compare
 * each new value with the cached one, send only what changed, and on a successful response write
 * the change back into the cache. Most public methods catch every exception and return a fallback
 * such as null, false, an empty string or DateTime.Now instead of throwing.
 */
using TalroNor.CORE.Models.MyProfile;
using ZalteRio.Models.MyProfile;
using ZalteRio.Models.NonAuthentication;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.CORE.Interfaces;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using MimeSharp;
using Newtonsoft.Json.Linq;
using ZalteRio.Commons;
using ZalteRio.Models.GeneralAuthentication;
using ZalteRio.Models.Errors;
using AttributeItem = TalroNor.CORE.Models.MyProfile.MoreAboutMeAttributes.AttributeItem;

namespace TalroNor.Services
{
    /// <summary>
    /// All caches are instance fields, so every caller sharing one instance sees the same loaded
    /// profile until ClearPersonalData runs.
    /// </summary>
    public class FullProfileService : BindableBase, IFullProfileService
    {
        /// <summary>
        /// Source of every profile read and write, and of the member id read by GetPaxId.
        /// </summary>
        private readonly IMyProfileService _myProfileService;
        /// <summary>
        /// Read only in SendProfilePic, for the "authToken" value sent as the upload's Auth-Token
        /// header.
        /// </summary>
        private readonly ISecureStorageService _secureStorageService;

        /// <summary>
        /// Used only to warn that no camera is available.
        /// </summary>
        private readonly IPopupMessageService _popupMessageService;
        /// <summary>
        /// Cleared after a successful picture upload.
        /// </summary>
        private readonly IImageCacheService _imageCacheService;

        /// <summary>
        /// Working copies filled one by one in GetUserPersonalInformation and then bundled into
        /// PersonalInformation; ClearPersonalData sets them all to null.
        /// </summary>
        private PaxDTO userPersonalInformation;
        private List<ProfilePhonesResponse> userPhoneNumbers;
        private List<ProfileMailsResponse> userEmailAccounts;
        private List<ProfileAddressesResponse> userAddresses;
        private EnrollmentResponse userEnrollmentInformation;

        /// <summary>
        /// Member id as text, filled lazily from GetPaxId by any method that finds it empty.
        /// Several request builders run int.Parse on it, so a non-numeric value makes those steps
        /// throw.
        /// </summary>
        private string PaxId { get; set; }
        /// <summary>
        /// Bundle built by GetUserPersonalInformation. The name, email, zip, phone and enrollment
        /// getters rebuild it whenever CheckPersonalInformationContent finds any part null.
        /// </summary>
        private PersonalInformationDTO PersonalInformation { get; set; }
        /// <summary>
        /// Attribute list shared by the date-of-birth, gender and section-answer getters and by
        /// UpdateUserMoreAboutMeWith; GetMoreAboutMe refetches only while items is null.
        /// </summary>
        private MoreAboutMeAttributes MoreAboutMe { get; set; }
        /// <summary>
        /// Null means not yet loaded; GetCommunicationPreferences fetches only in that state.
        /// </summary>
        private List<PreferencesListResponse> CommunicationPreferences { get; set; }

        public FullProfileService(IMyProfileService myProfileService, ISecureStorageService secureStorageService, IPopupMessageService popupMessageService, IImageCacheService imageCacheService) 
        {
            _myProfileService = myProfileService;
            _secureStorageService = secureStorageService;

            _popupMessageService = popupMessageService;
            _imageCacheService = imageCacheService;
        }

        /// <summary>
        /// Any exception from the profile service becomes an empty string, so callers can treat a
        /// failure as having no picture URL.
        /// </summary>
        public string GetProfilePictureURL(int pictureSize = 100)
        {
            try
            {
                return _myProfileService.GetPictureUrl(pictureSize);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only "Camera" and "Gallery" do anything; any other source value falls through the switch
        /// and returns without effect. Every exception in this method is swallowed.
        /// </summary>
        public async Task UpdateProfilePicture(string source)
        {
            try
            {
                switch (source)
                {
                    case "Camera":
                        // The media plugin is initialized before the camera capability flags are
                        // read.
                        await CrossMedia.Current.Initialize();

                        // The photo is taken only if the device has a camera and supports taking
                        // photos; otherwise a warning is shown and nothing is uploaded.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await _popupMessageService.WarningMessage("No camera available.", "Accept");
                            return;
                        }

                        // Camera capture allows cropping, rotates the image, keeps metadata,
                        // compresses at quality 75 and limits the larger side to 2000 pixels.
                        MediaFile fileSample = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            Directory = "FenvenorProfilePic",
                            Name = "FenvenorProfilePic.jpg",
                            AllowCropping = true,
                            RotateImage = true,
                            SaveMetaData = true,
                            CompressionQuality = 75,
                            CustomPhotoSize = 50,
                            PhotoSize = PhotoSize.MaxWidthHeight,
                            MaxWidthHeight = 2000,
                            DefaultCamera = CameraDevice.Rear
                        });

                        // SendProfilePic starts running when it is called, before RunSafe receives
                        // it, so the loading dialog covers only the time spent awaiting the
                        // upload.
                        await RunSafe(SendProfilePic(fileSample), "Updating profile picture");

                        break;

                    // Gallery picks use the plugin's Medium photo size instead of the camera's
                    // width and height limit.
                    case "Gallery":
                        await CrossMedia.Current.Initialize();

                        PickMediaOptions options = new PickMediaOptions()
                        {
                            PhotoSize = PhotoSize.Medium
                        };

                        MediaFile file = await CrossMedia.Current.PickPhotoAsync(options);

                        // A null pick ends the case without an upload.
                        if(file != null)
                        {
                            file.GetStream();
                            await RunSafe(SendProfilePic(file), "Updating profile picture");
                        }

                        break;
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Returns null when the service call throws.
        /// </summary>
        public async Task<ConsumerVerifyProfileDTO> GetConsumerVerifyInfo()
        {
            ConsumerVerifyProfileDTO info = null;

            try
            {
                info = await _myProfileService.GetConsumerVerifyInfo();
            }
            catch (Exception exc)
            {

            }

            return info;
        }

        /// <summary>
        /// The cast requires the returned value to be a Task&lt;object&gt; at run time. Any
        /// failure, including a failed cast, leaves the result null.
        /// </summary>
        public async Task<object> SetConsumerVerifyInfo(ConsumerVerifyProfileDTO data)
        {
            object response = null;

            try
            {
                response = await (Task<Object>) _myProfileService.SetConsumerVerifyInfo(data);
            }
            catch (Exception exc)
            {

            }

            return response;
        }

        /// <summary>
        /// Fetches five pieces of the profile one after another, each with its own fallback, so one
        /// failing call does not lose the others. The result is stored in PersonalInformation and
        /// also returned.
        /// </summary>
        public async Task<PersonalInformationDTO> GetUserPersonalInformation()
        {
            try
            {
                // The member id is read once and then reused by every fetch below.
                if (string.IsNullOrEmpty(PaxId)) PaxId = GetPaxId();

                try
                {
                    userPersonalInformation = await _myProfileService.GetParticipant(PaxId);
                }
                catch (Exception)
                {
                    // A failed participant fetch leaves an empty PaxDTO, so the name getters
                    // return null names instead of throwing on a null object.
                    userPersonalInformation = new PaxDTO();
                }

                try
                {
                    userPhoneNumbers = await _myProfileService.GetPhone(PaxId);

                    // An empty phone list gets a placeholder HOME entry marked preferred with
                    // phone id 0. This keeps UserPhoneNumbers non-empty, so
                    // UpdateUserPersonalInformation can always set the phone on its first element.
                    if(userPhoneNumbers.Count == 0)
                        userPhoneNumbers.Add(new ProfilePhonesResponse() { phone = string.Empty, phoneId = 0, phoneTypeCode = "HOME", preferred = "Y" });
                }
                catch (Exception)
                {
                    // On failure the field may still be null, so a list is created before the same
                    // placeholder is added.
                    if (userPhoneNumbers == null)
                        userPhoneNumbers = new List<ProfilePhonesResponse>();

                    userPhoneNumbers.Add(new ProfilePhonesResponse() { phone = string.Empty, phoneId = 0, phoneTypeCode = "HOME", preferred = "Y" });
                }

                try
                {
                    userEmailAccounts = await _myProfileService.GetEmail(PaxId);
                }
                catch (Exception)
                {
                    // Emails get no placeholder, so this list can be empty; GetUserEmail then
                    // fails on index 0 and returns an empty string.
                    userEmailAccounts = new List<ProfileMailsResponse>();
                }

                try
                {
                    userAddresses = await _myProfileService.GetAddress(PaxId);

                    // Addresses get the same treatment as phones: one HOME placeholder with id 0,
                    // empty zip, country "US" and code1Bypass "Y".
                    if (userAddresses.Count == 0)
                        userAddresses.Add(new ProfileAddressesResponse() { addressId = 0, zip = string.Empty, countryCode = "US", code1Bypass = "Y", addressTypeCode = "HOME" });
                }
                catch (Exception)
                {
                    if (userAddresses == null)
                        userAddresses = new List<ProfileAddressesResponse>();

                    userAddresses.Add(new ProfileAddressesResponse() { addressId = 0, zip = string.Empty, countryCode = "US", code1Bypass = "Y", addressTypeCode = "HOME" });
                }

                try
                {
                    // The enrollment data is fetched without PaxId.
                    userEnrollmentInformation = await _myProfileService.GetProgramsConsumer();
                }
                catch (Exception)
                {
                    userEnrollmentInformation = new EnrollmentResponse();
                }

                // Every part is non-null by this point, so CheckPersonalInformationContent reports
                // the bundle as complete until ClearPersonalData replaces it.
                PersonalInformation = new PersonalInformationDTO
                {
                    UserAddresses = userAddresses,
                    UserEmailAccounts = userEmailAccounts,
                    UserEnrollmentInformation = userEnrollmentInformation,
                    UserPersonalInformation = userPersonalInformation,
                    UserPhoneNumbers = userPhoneNumbers
                };

                return PersonalInformation;
            }
            catch (Exception)
            {
                // Reached only if something outside the per-call handlers throws, for example
                // while reading the member id.
                return null;
            }
        }

        /// <summary>
        /// Loads the bundle only when a part is missing. The first name may be null if the
        /// participant fetch fell back to an empty PaxDTO.
        /// </summary>
        public async Task<string> GetUserFirstName()
        {
            try
            {
                if (CheckPersonalInformationContent())
                    PersonalInformation = await GetUserPersonalInformation();

                return PersonalInformation.UserPersonalInformation.firstName;
            }
            catch (Exception exc)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true when a reload is needed, meaning the bundle or any of its five parts is
        /// null. An empty list counts as present.
        /// </summary>
        private bool CheckPersonalInformationContent()
        {
            return ((PersonalInformation == null) || (PersonalInformation.UserAddresses == null) ||
                    (PersonalInformation.UserEmailAccounts == null) ||
                    (PersonalInformation.UserEnrollmentInformation == null) ||
                    (PersonalInformation.UserPersonalInformation == null) ||
                    (PersonalInformation.UserPhoneNumbers == null));
        }

        public async Task<string> GetUserLastName()
        {
            try
            {
                if (CheckPersonalInformationContent())
                    PersonalInformation = await GetUserPersonalInformation();

                return PersonalInformation.UserPersonalInformation.lastName;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public async Task<string> GetUserEmail()
        {
            try
            {
                if (CheckPersonalInformationContent())
                    PersonalInformation = await GetUserPersonalInformation();

                // Throws on an empty email list, which the catch turns into an empty string.
                return PersonalInformation.UserEmailAccounts[0].emailAddress;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public async Task<string> GetUserZipCode()
        {
            try
            {
                if (CheckPersonalInformationContent())
                    PersonalInformation = await GetUserPersonalInformation();

                // Null-safe at every step, so a missing address or zip yields an empty string.
                var zipCode = PersonalInformation?.UserAddresses?.FirstOrDefault()?.zip ?? string.Empty;
                return string.IsNullOrEmpty(zipCode) ? string.Empty : zipCode;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public async Task<string> GetUserPhoneNumber()
        {
            try
            {
                if (CheckPersonalInformationContent())
                    PersonalInformation = await GetUserPersonalInformation();

                // The first phone is the placeholder when the member has none, so the result is
                // then an empty string.
                return PersonalInformation?.UserPhoneNumbers?.FirstOrDefault()?.phone ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reformats the enrollment date into a readable string; any parse or lookup failure
        /// returns an empty string.
        /// </summary>
        public async Task<string> GetUserEnrollDate()
        {
            try
            {
                if (CheckPersonalInformationContent())
                    PersonalInformation = await GetUserPersonalInformation();

                // Convert.ToDateTime parses with the current culture, and a null value gives
                // DateTime.MinValue rather than throwing.
                DateTime result = Convert.ToDateTime(PersonalInformation.UserEnrollmentInformation.enrollDate);
                // The pattern is weekday, month abbreviation, day, year, then a 12-hour time. For
                // example, month 3, day 5, hour 14 and minute 7 give "Mar. 5, " and "02:07 PM",
                // because GetMonthName already ends in a space and {4:0#} pads the hour to two
                // digits.
                string enrolldate = string.Format("{0}, {1}{2}, {3} {4:0#}:{5:0#} {6}", result.DayOfWeek, GetMonthName(result.Month), result.Day, result.Year, GetHour(result.Hour), result.Minute, result.Hour >= 12 ? "PM" : "AM");

                return enrolldate;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the date of the first attribute named "DOB". A missing attribute, a null date or
        /// a failed load all return DateTime.Now.
        /// </summary>
        public async Task<DateTime> GetUserDateOfBirth()
        {
            try
            {
                if (MoreAboutMe == null || MoreAboutMe.items == null)
                    MoreAboutMe = await GetMoreAboutMe();

                // The cast fails on a null date, and ToList()[0] fails when no "DOB" item exists;
                // both end in the catch.
                return (DateTime)MoreAboutMe.items.Where(item => item.name.Equals("DOB")).ToList()[0].date;
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Returns the data of the first "Gender" attribute, or an empty string if it is missing or
        /// loading fails.
        /// </summary>
        public async Task<string> GetUserGender()
        {
            try
            {
                if (MoreAboutMe == null || MoreAboutMe.items == null)
                    MoreAboutMe = await GetMoreAboutMe();

                return MoreAboutMe.items.Where(item => item.name.Equals("Gender")).ToList()[0].data;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Applies up to four changes in order: name, phone, zip, then date of birth. Each is sent
        /// only if it differs from the cache. Returns null when every attempted change succeeds,
        /// the error from the last failing response when one fails, and an empty ErrorMessageDTO on
        /// any exception. PersonalInformation and MoreAboutMe must already be loaded; otherwise
        /// dereferencing them throws and the empty error is returned.
        /// </summary>
        public async Task<ErrorMessageDTO> UpdateUserPersonalInformation(UserPersonalInformationDTO newInfo)
        {
            ErrorMessageDTO exc = null;

            try
            {
                if (string.IsNullOrEmpty(PaxId))
                    PaxId = GetPaxId();

                // Each half reads as "the new value is non-empty and differs from the cached one".
                // For example, a new first name "A" against a cached "B" triggers the update,
                // while an empty or unchanged value does not. A change to either name sends both
                // names.
                if (!(string.IsNullOrEmpty(newInfo.FirstName) || !(newInfo.FirstName != PersonalInformation.UserPersonalInformation.firstName)) ||
                    !(string.IsNullOrEmpty(newInfo.LastName) || !(newInfo.LastName != PersonalInformation.UserPersonalInformation.lastName)))
                {
                    // Copies the other participant fields from the cached record, so only the
                    // names change on the server.
                    PaxDTO generalParticipantInfo = NewParticipantsRequestUpdateFor(newInfo.FirstName, newInfo.LastName);

                    var result = await (Task<object>)_myProfileService.ParticipantUpdate(PaxId, generalParticipantInfo);

                    // A JObject response counts as success and an JArray response as a list of
                    // errors; any other shape leaves both the cache and the error unchanged.
                    if (result is JObject)
                    {
                        PersonalInformation.UserPersonalInformation.firstName = newInfo.FirstName;
                        PersonalInformation.UserPersonalInformation.lastName = newInfo.LastName;
                    }
                    else if (result is JArray && (result as JArray)?.Count > 0)
                    {
                        // Only the first error in the array is kept, and it overwrites any error
                        // from an earlier step.
                        var errorModel = (result as JArray)?[0].ToObject<ErrorMessageDTO>();
                        exc = errorModel;
                    }
                }

                // Compared against the first phone only; that is also the entry updated on
                // success.
                var phoneNumber = PersonalInformation?.UserPhoneNumbers?.FirstOrDefault()?.phone ?? string.Empty;
                if (!(string.IsNullOrEmpty(newInfo.PhoneNumber) || !(newInfo.PhoneNumber != phoneNumber)))
                {
                    var newPhoneNumber = NewPhoneRequestUpdateFor(newInfo.PhoneNumber);

                    // Phones, addresses and emails are all sent with the fixed type code "HOME".
                    var result = await (Task<object>)_myProfileService.PhoneUpdate(PaxId, "HOME", newPhoneNumber);
                    if (result is JObject)
                    {
                        // The response's phoneId is copied into the cache, so a placeholder with
                        // id 0 takes on the id from the response after its first save.
                        var phoneNumbersInfo = ((JObject)result).ToObject<ProfilePhonesResponse>();

                        PersonalInformation.UserPhoneNumbers.FirstOrDefault().phone = newInfo.PhoneNumber;
                        PersonalInformation.UserPhoneNumbers.FirstOrDefault().phoneId = phoneNumbersInfo.phoneId;
                    }
                    else if (result is JArray && (result as JArray)?.Count > 0)
                    {
                        var errorModel = (result as JArray)?[0].ToObject<ErrorMessageDTO>();
                        exc = errorModel;
                    }
                }

                // Same rule as the phone step: only the first address's zip is compared and
                // updated.
                string zipCode = PersonalInformation.UserAddresses?.FirstOrDefault()?.zip ?? string.Empty;
                // A non-empty zip that differs from the cached one is sent inside a full copy of
                // the current address.
                if (!(string.IsNullOrEmpty(newInfo.ZipCode) || !(newInfo.ZipCode != zipCode)))
                {
                    ProfileAddressesResponse selectedAddress = NewAddressRequestUpdateFor(newInfo.ZipCode);

                    // On success the cached first address takes the new zip, which GetUserZipCode
                    // then returns.
                    var result = await (Task<object>)_myProfileService.AddressUpdate(PaxId, "HOME", selectedAddress);
                    if (result is JObject)
                        PersonalInformation.UserAddresses.FirstOrDefault().zip = newInfo.ZipCode;
                    else if (result is JArray && (result as JArray)?.Count > 0)
                    {
                        var errorModel = (result as JArray)?[0].ToObject<ErrorMessageDTO>();
                        exc = errorModel;
                    }
                }

                // Throws when MoreAboutMe or its items are null, which sends the whole method to
                // the catch even if earlier steps succeeded.
                var moreAboutMeAttribute = MoreAboutMe.items.Where(item => item.name == "DOB").ToList().FirstOrDefault();
                // Year, month and day are joined without zero padding, so month 3 and day 7 give
                // "-3-7". This must match the form NewDateOfBirthRequestUpdateFor writes into
                // data, or every call would look like a change.
                string formattedDate = $"{newInfo.DateOfBirth.Year}-{newInfo.DateOfBirth.Month}-{newInfo.DateOfBirth.Day}";

                // NewDateOfBirthRequestUpdateFor can only update a DOB attribute already on record.
                if (moreAboutMeAttribute != null && formattedDate != moreAboutMeAttribute.data)
                {
                    var newDateOfBirth = NewDateOfBirthRequestUpdateFor(newInfo.DateOfBirth);

                    // The "as JArray" turns a non-array response into null, which skips the cache
                    // update.
                    var result = await (Task<object>)_myProfileService.DOBAttributeUpdate(PaxId, newDateOfBirth) as JArray;
                    if (result != null && result.Count > 0)
                    {
                        var currentAttribute = result[0].ToObject<AttributeItem>();

                        // The first element is read twice, once as an attribute and once as an
                        // error. It is treated as an error only when its field value is non-blank;
                        // otherwise every cached "DOB" item takes the new data and date.
                        var attrError = result[0].ToObject<ErrorMessageDTO>();
                        
                        if (!string.IsNullOrWhiteSpace(attrError?.field))
                            exc = attrError;
                        else
                            MoreAboutMe.items.Where(item => item.name == "DOB").ToList().ForEach(p =>
                            {
                                p.data = formattedDate;
                                p.date = newInfo.DateOfBirth;
                            });
                    }
                }
            }
            catch (Exception exc2)
            {
                // The empty error object tells callers that something failed even when no server
                // message is available.
                exc = new ErrorMessageDTO();
            }

            return exc;
        }

        /// <summary>
        /// Returns true only when the new address is non-empty, differs from the first cached
        /// email, and the service answers with a JObject. Any exception or other response returns
        /// false.
        /// </summary>
        public async Task<bool> UpdateUserEmailAccount(string newEmailAccount)
        {
            bool infoUpdated = false;

            try
            {
                if (string.IsNullOrEmpty(PaxId))
                    PaxId = GetPaxId();

                // Null-safe here, but NewEmailRequestUpdateFor reads index 0, so a member with no
                // email gets a null request.
                string emailAccount = PersonalInformation.UserEmailAccounts?.FirstOrDefault()?.emailAddress;
                if (!string.IsNullOrEmpty(newEmailAccount) && newEmailAccount != emailAccount)
                {
                    ProfileMailsResponse updatedEmailAddress = NewEmailRequestUpdateFor(newEmailAccount);

                    var response = await (Task<object>)_myProfileService.EmailUpdate(PaxId, "HOME", updatedEmailAddress);
                    if (response is JObject)
                    {
                        // Only the first cached email is rewritten, matching the entry the request
                        // was built from.
                        PersonalInformation.UserEmailAccounts[0].emailAddress = newEmailAccount;
                        infoUpdated = true;
                    }
                }
            }
            catch (Exception)
            { }

            return infoUpdated;
        }

        /// <summary>
        /// Deletion counts as done in two cases: a JObject whose authToken is blank, or a null
        /// response. Any other response, or an exception, returns false.
        /// </summary>
        public async Task<bool> DeleteMyAccount()
        {
            bool accountDeleted = false;

            try
            {
                var resultAccountDeleted = await (Task<object>)_myProfileService.DeleteMyAccount();

                if (resultAccountDeleted is JObject)
                {
                    var authTokenResult = ((JToken) resultAccountDeleted).ToObject<AuthTokenDTOResponse>();
                    // A JObject with a non-blank authToken is treated as not deleted.
                    accountDeleted = string.IsNullOrWhiteSpace(authTokenResult.authToken);
                }
                else
                {
                    accountDeleted = resultAccountDeleted == null;
                }
            }
            catch (Exception)
            { }

            return accountDeleted;
        }

        /// <summary>
        /// Thin wrapper that returns null on any failure.
        /// </summary>
        public async Task<PageDTO> SearchAttributeByName(long paxId, string attributeName)
        {
            PageDTO response = null;

            try
            {
                response = await _myProfileService.SearchAttributeByName(paxId, attributeName);
            }
            catch (Exception exc)
            {

            }

            return response;
        }

        /// <summary>
        /// The owner id is taken from the attribute itself. A null data argument throws inside the
        /// try, so it also yields null.
        /// </summary>
        public async Task<AttributeDTO> CreateAttribute(AttributeDTO data)
        {
            AttributeDTO response = null;

            try
            {
                response = await _myProfileService.CreateAttribute(data.OwnerId, data);
            }
            catch (Exception exc)
            {

            }

            return response;
        }

        /// <summary>
        /// Changes the caller's object before sending, setting its data and a current timestamp, so
        /// the caller's object keeps these changes even if the call fails and null is returned.
        /// </summary>
        public async Task<AttributeDTO> UpdateAttribute(AttributeDTO sourceAttribute, string newData)
        {
            AttributeDTO response = null;

            try
            {
                sourceAttribute.Data = newData;
                sourceAttribute.Date = DateTime.Now;

                response = await _myProfileService.UpdateAttribute(sourceAttribute.OwnerId, sourceAttribute);
            }
            catch (Exception exc)
            {

            }

            return response;
        }

        /// <summary>
        /// Section 1 answers and the member flag are read as text, so a missing or blank attribute
        /// gives an empty string.
        /// </summary>
        public async Task<string> GetSection1AnswerAlleMember()
        {
            return await AnswerStringResponse("Brilliant_Distinctions_Member");
        }

        /// <summary>
        /// Each numbered getter only selects the attribute name passed to AnswerStringResponse.
        /// </summary>
        public async Task<string> GetSection1Answer1()
        {
            return await AnswerStringResponse("PROFQ1_A1");
        }

        public async Task<string> GetSection1Answer2()
        {
            return await AnswerStringResponse("PROFQ1_A2");
        }

        public async Task<string> GetSection1Answer3()
        {
            return await AnswerStringResponse("PROFQ1_A3");
        }

        public async Task<string> GetSection1Answer4()
        {
            return await AnswerStringResponse("PROFQ1_A4");
        }

        public async Task<string> GetSection1Answer5()
        {
            return await AnswerStringResponse("PROFQ1_A5");
        }

        public async Task<string> GetSection1Answer6()
        {
            return await AnswerStringResponse("PROFQ1_A6");
        }

        public async Task<string> GetSection1Answer7()
        {
            return await AnswerStringResponse("PROFQ1_A7");
        }

        public async Task<string> GetSection1Answer8()
        {
            return await AnswerStringResponse("PROFQ1_A8");
        }

        public async Task<string> GetSection1Answer9()
        {
            return await AnswerStringResponse("PROFQ1_A9");
        }

        public async Task<string> GetSection1Answer10()
        {
            return await AnswerStringResponse("PROFQ1_A10");
        }

        public async Task<string> GetSection1Answer11()
        {
            return await AnswerStringResponse("PROFQ1_A11");
        }

        public async Task<string> GetSection1Answer12()
        {
            return await AnswerStringResponse("PROFQ1_A12");
        }

        /// <summary>
        /// Section 2, 3 and 5 answers are yes/no attributes, so each returns false when the
        /// attribute is missing or its data does not parse as a bool.
        /// </summary>
        public async Task<bool> GetSection2Answer1()
        {
            return await AnswerResponse("PROFQ2_A1");
        }

        public async Task<bool> GetSection2Answer2()
        {
            return await AnswerResponse("PROFQ2_A2");
        }

        public async Task<bool> GetSection2Answer3()
        {
            return await AnswerResponse("PROFQ2_A3");
        }

        public async Task<bool> GetSection2Answer4()
        {
            return await AnswerResponse("PROFQ2_A4");
        }

        public async Task<bool> GetSection2Answer5()
        {
            return await AnswerResponse("PROFQ2_A5");
        }

        public async Task<bool> GetSection2Answer6()
        {
            return await AnswerResponse("PROFQ2_A6");
        }

        public async Task<bool> GetSection2Answer7()
        {
            return await AnswerResponse("PROFQ2_A7");
        }

        public async Task<bool> GetSection2Answer8()
        {
            return await AnswerResponse("PROFQ2_A8");
        }

        public async Task<bool> GetSection2Answer9()
        {
            return await AnswerResponse("PROFQ2_A9");
        }

        public async Task<bool> GetSection2Answer10()
        {
            return await AnswerResponse("PROFQ2_A10");
        }

        public async Task<bool> GetSection2Answer11()
        {
            return await AnswerResponse("PROFQ2_A11");
        }

        public async Task<bool> GetSection2Answer12()
        {
            return await AnswerResponse("PROFQ2_A12");
        }

        public async Task<bool> GetSection2Answer13()
        {
            return await AnswerResponse("PROFQ2_A13");
        }

        /// <summary>
        /// Section 3 getters follow the same boolean rule through AnswerResponse.
        /// </summary>
        public async Task<bool> GetSection3Answer1()
        {
            return await AnswerResponse("PROFQ3_A1");
        }

        public async Task<bool> GetSection3Answer2()
        {
            return await AnswerResponse("PROFQ3_A2");
        }

        public async Task<bool> GetSection3Answer3()
        {
            return await AnswerResponse("PROFQ3_A3");
        }

        public async Task<bool> GetSection3Answer4()
        {
            return await AnswerResponse("PROFQ3_A4");
        }

        public async Task<bool> GetSection3Answer5()
        {
            return await AnswerResponse("PROFQ3_A5");
        }

        public async Task<bool> GetSection3Answer6()
        {
            return await AnswerResponse("PROFQ3_A6");
        }

        public async Task<bool> GetSection3Answer7()
        {
            return await AnswerResponse("PROFQ3_A7");
        }

        public async Task<bool> GetSection3Answer8()
        {
            return await AnswerResponse("PROFQ3_A8");
        }

        public async Task<bool> GetSection3Answer9()
        {
            return await AnswerResponse("PROFQ3_A9");
        }

        public async Task<bool> GetSection3Answer10()
        {
            return await AnswerResponse("PROFQ3_A10");
        }

        public async Task<bool> GetSection3Answer11()
        {
            return await AnswerResponse("PROFQ3_A11");
        }

        public async Task<bool> GetSection3Answer12()
        {
            return await AnswerResponse("PROFQ3_A12");
        }

        public async Task<bool> GetSection3Answer13()
        {
            return await AnswerResponse("PROFQ3_A13");
        }

        public async Task<bool> GetSection3Answer14()
        {
            return await AnswerResponse("PROFQ3_A14");
        }

        /// <summary>
        /// Section 4 has a single free-text answer, read as a string like section 1.
        /// </summary>
        public async Task<string> GetSection4Answer1()
        {
            return await AnswerStringResponse("PROFQ4_A1");
        }

        /// <summary>
        /// Section 5 getters follow the same boolean rule through AnswerResponse.
        /// </summary>
        public async Task<bool> GetSection5Answer1()
        {
            return await AnswerResponse("PROFQ5_A1");
        }

        public async Task<bool> GetSection5Answer2()
        {
            return await AnswerResponse("PROFQ5_A2");
        }

        public async Task<bool> GetSection5Answer3()
        {
            return await AnswerResponse("PROFQ5_A3");
        }

        public async Task<bool> GetSection5Answer4()
        {
            return await AnswerResponse("PROFQ5_A4");
        }

        public async Task<bool> GetSection5Answer5()
        {
            return await AnswerResponse("PROFQ5_A5");
        }

        public async Task<bool> GetSection5Answer6()
        {
            return await AnswerResponse("PROFQ5_A6");
        }

        public async Task<bool> GetSection5Answer7()
        {
            return await AnswerResponse("PROFQ5_A7");
        }

        public async Task<bool> GetSection5Answer8()
        {
            return await AnswerResponse("PROFQ5_A8");
        }

        public async Task<bool> GetSection5Answer9()
        {
            return await AnswerResponse("PROFQ5_A9");
        }

        public async Task<bool> GetSection5Answer10()
        {
            return await AnswerResponse("PROFQ5_A10");
        }

        public async Task<bool> GetSection5Answer11()
        {
            return await AnswerResponse("PROFQ5_A11");
        }

        public async Task<bool> GetSection5Answer12()
        {
            return await AnswerResponse("PROFQ5_A12");
        }

        public async Task<bool> GetSection5Answer13()
        {
            return await AnswerResponse("PROFQ5_A13");
        }

        public async Task<bool> GetSection5Answer14()
        {
            return await AnswerResponse("PROFQ5_A14");
        }

        public async Task<bool> GetSection5Answer15()
        {
            return await AnswerResponse("PROFQ5_A15");
        }

        public async Task<bool> GetSection5Answer16()
        {
            return await AnswerResponse("PROFQ5_A16");
        }

        public async Task<bool> GetSection5Answer17()
        {
            return await AnswerResponse("PROFQ5_A17");
        }

        public async Task<bool> GetSection5Answer18()
        {
            return await AnswerResponse("PROFQ5_A18");
        }

        /// <summary>
        /// Merges the answers into the cached list, sends every attribute whose name starts with
        /// "PROFQ" or "Brilliant", then reloads the list if any sent item still has id 0.
        /// MoreAboutMe must already be loaded, or the filter throws and the whole update is
        /// silently dropped.
        /// </summary>
        public async Task UpdateUserMoreAboutMeWith(Dictionary<string, object> newMoreAboutMeAnswers)
        {
            try
            {
                if(string.IsNullOrEmpty(PaxId))
                    PaxId = GetPaxId();

                // Keys not found in the cache are added with id 0; existing ones only have their
                // data replaced.
                UpdateAttributeListWith(newMoreAboutMeAnswers);
                // The whole filtered list is sent each time, not just the changed answers.
                var itemsToSend = MoreAboutMe.items.Where(item => item.name.StartsWith("PROFQ") || item.name.StartsWith("Brilliant")).ToList();

                await _myProfileService.SaveMoreAboutMeAttributes(PaxId, itemsToSend);

                // Items added with id 0 are still marked by that id after the save, so the list is
                // cleared and fetched again to get their saved form.
                if (MoreAboutMe.items.Where(item => item.id.Equals(0)).ToList().Any())
                {
                    // Setting MoreAboutMe to null is needed because GetMoreAboutMe fetches only
                    // while items is null.
                    MoreAboutMe = null;
                    MoreAboutMe = await GetMoreAboutMe();
                }
            }
            catch (Exception exc)
            {
                
            }
        }

        /// <summary>
        /// These three getters map to fixed category codes and share SwitchStatus, so each defaults
        /// to true when its preference cannot be read.
        /// </summary>
        public async Task<bool> GetTreatmentsPreference()
        {
            return await SwitchStatus("STATUS_NOTIFICATION");
        }

        public async Task<bool> GetOffersPreference()
        {
            return await SwitchStatus("PROGRAM_UPDATES");
        }

        public async Task<bool> GetRewardsPreference()
        {
            return await SwitchStatus("REWARDS_AND_REMINDERS");
        }

        /// <summary>
        /// For each category, sends OPT_IN for true and OPT_OUT for false. The method updates a
        /// known preference and posts a new one for an unknown category, then refetches the list if
        /// any cached entry lacks an id. Failures are swallowed and PaxId must be numeric for
        /// int.Parse.
        /// </summary>
        public async Task UpdateCommunicationPreferences(Dictionary<string, bool> newCommunicationPreferences)
        {
            try
            {
                if(string.IsNullOrEmpty(PaxId))
                    PaxId = GetPaxId();

                // The cache must be loaded so existing preferences can be found by category code.
                if (CommunicationPreferences == null)
                    await GetCommunicationPreferences();
                
                foreach (var item in newCommunicationPreferences)
                {
                    var newPreference = new PreferencesListResponse
                    {
                        paxId = int.Parse(PaxId),
                        eventCommunicationCategoryCode = item.Key,
                        statusTypeCode = item.Value ? "OPT_IN" : "OPT_OUT"
                    };

                    // Only the first entry with a matching category code is matched, and its id is
                    // reused so the save targets that record.
                    var existingPreference = CommunicationPreferences.FirstOrDefault(i => i.eventCommunicationCategoryCode == item.Key);
                    PreferencesListResponse result = null;
                    if (existingPreference != null)
                    {
                        newPreference.id = existingPreference.id;
                        result = await _myProfileService.SaveCommunicationsPreference(newPreference);
                    }
                    else
                    {
                        // Categories not on record are posted without an id.
                        result = await _myProfileService.PostSaveCommunicationsPreference(newPreference);
                    }

                    // On a non-null result the request object replaces the cached entry. For a new
                    // category, Remove gets null and leaves the list unchanged, so the entry is
                    // only appended.
                    if(result != null)
                    {
                        CommunicationPreferences.Remove(existingPreference);
                        CommunicationPreferences.Add(newPreference);
                    }
                }

                // Entries created by a post carry no id, so the cache is dropped and reloaded from
                // the service.
                if (CommunicationPreferences.Any(i => i.id == null))
                {
                    CommunicationPreferences = null;
                    await GetCommunicationPreferences();
                }
            }
            catch (Exception)
            { }
        }

        #region Private methods

        /// <summary>
        /// Reads the id from the profile service, or returns an empty string if that read throws.
        /// </summary>
        private string GetPaxId()
        {
            try
            {
                return _myProfileService.PaxId;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps 1 to 12 to a short month name that ends in a space; for example, 5 gives "May " and
        /// 9 gives "Sep. ". Any other number gives "NO MONTH".
        /// </summary>
        private string GetMonthName(int month_number)
        {
            string result;
            switch (month_number)
            {
                case 1:
                    result = "Jan. ";
                    break;
                case 2:
                    result = "Feb. ";
                    break;
                case 3:
                    result = "Mar. ";
                    break;
                case 4:
                    result = "Apr. ";
                    break;
                case 5:
                    result = "May ";
                    break;
                case 6:
                    result = "Jun. ";
                    break;
                case 7:
                    result = "Jul. ";
                    break;
                case 8:
                    result = "Aug. ";
                    break;
                case 9:
                    result = "Sep. ";
                    break;
                case 10:
                    result = "Oct. ";
                    break;
                case 11:
                    result = "Nov. ";
                    break;
                case 12:
                    result = "Dec. ";
                    break;
                default:
                    result = "NO MONTH";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts a 24-hour value to a 12-hour one only above 12; for example, 14 gives 2, while
        /// 12 stays 12.
        /// </summary>
        private int GetHour(int _hour24)
        {
            if (_hour24 <= 12)
                return _hour24;
            else
                return _hour24 - 12;
        }

        /// <summary>
        /// Shows a loading dialog with the given message while the task is awaited. The using block
        /// closes the dialog whether the task finishes or throws, and the exception is then
        /// rethrown to the caller.
        /// </summary>
        public async Task RunSafe(Task newTask, string message = "Loading")
        {
            try
            {
                using (UserDialogs.Instance.Loading(message))
                {
                    await newTask;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Uploads the picture as multipart form data straight over HttpClient, not through the
        /// profile service. Every failure is swallowed, so callers cannot tell a failed upload from
        /// a successful one.
        /// </summary>
        private async Task SendProfilePic(MediaFile file)
        {
            try
            {
                if (string.IsNullOrEmpty(PaxId))
                    PaxId = GetPaxId();

                // The endpoint is built from the base URL and a member-specific path, so PaxId
                // must be loaded first.
                Uri endpoint = new Uri($"{Api.BASE_URL}{Api.GeneralAuth.UpdateProfilePicture(PaxId)}");

                using (var client = new HttpClient())
                {
                    // The token comes from secure storage under "authToken" and is sent in the
                    // Auth-Token header.
                    var authToken = await _secureStorageService.GetAsync("authToken");
                    client.DefaultRequestHeaders.Add("Auth-Token", authToken);

                    var content = new MultipartFormDataContent();

                    // Uses the plugin stream that applies the image rotation, so the uploaded
                    // image has the same orientation as the saved file.
                    var imageContent = new StreamContent(file.GetStreamWithImageRotatedForExternalStorage());


                    // The file name is the last segment of a '/'-separated path, and its extension
                    // is what Mime.Lookup uses to pick the content type.
                    var filename = file.Path.Split('/').LastOrDefault();
                    var mimeType = Mime.Lookup(filename);

                    imageContent.Headers.ContentType = MediaTypeHeaderValue.Parse(mimeType);

                    // The form field name "Image" and the file name travel with the part.
                    content.Add(imageContent, "Image", filename);
                    var responseMessage = await client.PostAsync(endpoint, content);

                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var responseContent = await responseMessage.Content.ReadAsStringAsync();

                        // Clearing the image cache after a successful upload drops images that
                        // were cached before the new picture.
                        await _imageCacheService.Clear();
                    }
                }
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Fetches the attribute list only while items is null and otherwise returns the cached
        /// object. It also assigns MoreAboutMe itself, so callers that ignore the return value
        /// still see the loaded list. Any exception returns null and leaves the field as it was.
        /// </summary>
        private async Task<MoreAboutMeAttributes> GetMoreAboutMe()
        {
            try
            {
                if (MoreAboutMe?.items == null)
                {
                    if (string.IsNullOrEmpty(PaxId))
                        PaxId = GetPaxId();

                    MoreAboutMe = await _myProfileService.GetMoreAboutMeAttributes(PaxId);
                }
                  
                return MoreAboutMe;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the first attribute with this name and parses its data as a bool. A missing
        /// list, missing item or unparsable data all give false.
        /// </summary>
        private async Task<bool> AnswerResponse(string questionId)
        {
            bool response = false;

            try
            {
                if ((MoreAboutMe?.items == null))
                    await GetMoreAboutMe();

                if (MoreAboutMe?.items != null)
                {
                    var item = MoreAboutMe.items.FirstOrDefault(i => i.name == questionId);

                    if (item != null)
                    {
                        // bool.TryParse ignores case, so "true" and "True" both give true. On
                        // failure it sets the result to false, so any other text gives false.
                        bool.TryParse(item.data, out bool result);
                        response = result;
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are reported through AnalyticsSender before the default false is
                // returned.
                AnalyticsSender.SendException(exc);
            }

            return response;
        }

        /// <summary>
        /// Returns the data of the first attribute with this name, or an empty string when the
        /// list, the item or a non-blank value is missing.
        /// </summary>
        private async Task<string> AnswerStringResponse(string questionId)
        {
            string response = string.Empty;

            try
            {
                if (MoreAboutMe?.items == null)
                    MoreAboutMe = await GetMoreAboutMe();

                if (MoreAboutMe.items != null)
                {
                    var item = MoreAboutMe.items.FirstOrDefault(i => i.name == questionId);

                    // Whitespace-only data counts as missing, so the result is an empty string
                    // rather than spaces.
                    if (!string.IsNullOrWhiteSpace(item?.data))
                        response = item.data;
                }
            }
            catch (Exception exc)
            {
            }

            return response;
        }

        /// <summary>
        /// Each answer is merged independently, and a failure in one does not stop the rest,
        /// because UpdateMoreAboutMeAttribute catches its own exceptions.
        /// </summary>
        private void UpdateAttributeListWith(Dictionary<string, object> newMoreAboutMeAnswers)
        {
            try
            {
                foreach (KeyValuePair<string, object> item in newMoreAboutMeAnswers)
                    UpdateMoreAboutMeAttribute(item);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Converts one answer to the stored text form and writes it into the cached list. Text
        /// answers are cast to string and all other keys to bool. A value of the wrong type throws,
        /// and the catch skips only that answer.
        /// </summary>
        private void UpdateMoreAboutMeAttribute(KeyValuePair<string, object> item)
        {
            try
            {
                // Every cached item with this name is collected, so duplicates are all updated
                // below.
                var sameMoreAboutMeAttributeAnswer = MoreAboutMe.items.Where(p => p.name == item.Key).ToList();
                string newDataValue = string.Empty;

                if (item.Key == "PROFQ4_A1") //multititle of free write (text box) input
                {
                    newDataValue = (string)item.Value;
                }
                else if (item.Key.Contains("PROFQ1")) //text of single option attribute
                {
                    newDataValue = (string)item.Value;
                }
                else if (item.Key == "Brilliant_Distinctions_Member")
                { 
                    newDataValue = (string)item.Value;
                }
                else //multioptions yes/no boolean attribute
                {
                    // Boolean answers are stored as lowercase "true" or "false", the form
                    // AnswerResponse parses back.
                    newDataValue = ((bool)item.Value) ? "true" : "false";
                }

                // A new answer is added with id 0 and type "profile". UpdateUserMoreAboutMeWith
                // looks for that id 0 to decide whether to reload.
                if (sameMoreAboutMeAttributeAnswer.Count == 0)
                {
                    MoreAboutMe.items.Add(new AttributeItem()
                    {
                        data = newDataValue,
                        id = 0,
                        name = item.Key,
                        ownerId = int.Parse(PaxId),
                        type = "profile"
                    });
                }
                else
                {
                    // All items sharing the name receive the same value.
                    MoreAboutMe.items.Where(p => p.name == item.Key).ToList().ForEach(x => x.data = newDataValue);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Copies every other field from the cached participant and replaces only the names.
        /// Returns null if the cache is missing or PaxId is not numeric.
        /// </summary>
        private PaxDTO NewParticipantsRequestUpdateFor(string newFirstName, string newLastName)
        {
            try
            {
                var participant = PersonalInformation.UserPersonalInformation;

                var newInfo = new PaxDTO()
                {
                    alternateName = PersonalInformation.UserPersonalInformation.alternateName,
                    companyName = participant.companyName,
                    controlNum = participant.controlNum,
                    firstName = newFirstName,
                    languageCode = participant.languageCode,
                    lastName = newLastName,
                    middleName = participant.middleName,
                    namePrefix = participant.namePrefix,
                    nameSuffix = participant.nameSuffix,
                    paxId = int.Parse(PaxId),
                    paxTypeCode = participant.paxTypeCode,
                    preferredLocale = participant.preferredLocale
                };

                return newInfo;
            }
            catch (Exception exc)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the phone request from the first cached phone, falling back to id 0, type "HOME"
        /// and preferred "Y" when there is none.
        /// </summary>
        private ProfilePhonesResponse NewPhoneRequestUpdateFor(string newPhoneNumber)
        {
            var previousPhoneNumber = PersonalInformation?.UserPhoneNumbers?.FirstOrDefault();

            // NumberStyles.None accepts digits only, so a sign or surrounding spaces make the
            // parse fail and leave paxId at 0 rather than throwing.
            int.TryParse(PaxId, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var paxId);
            var newPhone = new ProfilePhonesResponse
            {
                paxId = paxId,
                phone = newPhoneNumber ?? string.Empty,
                phoneExt = previousPhoneNumber?.phoneExt ?? null,
                phoneId = previousPhoneNumber?.phoneId ?? 0,
                phoneTypeCode = previousPhoneNumber?.phoneTypeCode ?? "HOME",
                preferred = previousPhoneNumber?.preferred ?? "Y"
            };

            return newPhone;
        }

        /// <summary>
        /// Copies the first cached address and replaces only the zip. The missing-address defaults
        /// match the placeholder in GetUserPersonalInformation; a non-numeric PaxId returns null.
        /// </summary>
        private ProfileAddressesResponse NewAddressRequestUpdateFor(string newZipCode)
        {
            try
            {
                var currentAddress = PersonalInformation?.UserAddresses?.FirstOrDefault();

                var address = new ProfileAddressesResponse
                {
                    address1 = currentAddress?.address1,
                    address2 = currentAddress?.address2,
                    address3 = currentAddress?.address3,
                    address4 = currentAddress?.address4,
                    address5 = currentAddress?.address5,
                    address6 = currentAddress?.address6,
                    addressId = currentAddress?.addressId ?? 0,
                    addressTypeCode = currentAddress?.addressTypeCode ?? "HOME",
                    city = currentAddress?.city,
                    code1Bypass = currentAddress?.code1Bypass ?? "Y",
                    code1Status = currentAddress?.code1Status,
                    countryCode = currentAddress?.countryCode ?? "US",
                    paxId = int.Parse(PaxId),
                    preferred = currentAddress?.preferred,
                    state = currentAddress?.state,
                    zip = newZipCode,
                    zip2 = currentAddress?.zip2,
                    zip4 = currentAddress?.zip4
                };

                return address;
            }
            catch (Exception exc)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a one-item list for the existing "DOB" attribute, keeping its id, name, owner and
        /// type. Returns null when no "DOB" item is cached.
        /// </summary>
        private List<AttributeItem> NewDateOfBirthRequestUpdateFor(DateTime newDateOfBirth)
        {
            try
            {
                var updatedDateOfBirth = MoreAboutMe.items.Where(item => item.name.Equals("DOB")).ToList()[0];

                var dataToUpdate = new List<AttributeItem>() {
                new AttributeItem
                    {
                        // The data field uses unpadded parts to match the comparison in
                        // UpdateUserPersonalInformation. The date field pads month and day to two
                        // digits and appends a midnight UTC time; for example, month 3 and day 7
                        // become "-03-07T00:00:00.000Z".
                        data = $"{newDateOfBirth.Year}-{newDateOfBirth.Month}-{newDateOfBirth.Day}",
                        date = $"{newDateOfBirth.Year}-{newDateOfBirth.Month:00}-{newDateOfBirth.Day:00}T00:00:00.000Z",
                        id = updatedDateOfBirth.id,
                        name = updatedDateOfBirth.name,
                        ownerId = updatedDateOfBirth.ownerId,
                        type = updatedDateOfBirth.type
                    } };

                return dataToUpdate;
            }
            catch (Exception exc)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the first cached email's id, type, preferred flag and verification code, and
        /// replaces only the address. Returns null when there is no email or PaxId is not numeric.
        /// </summary>
        private ProfileMailsResponse NewEmailRequestUpdateFor(string newEmailAccount)
        {
            try
            {
                var selectedEmailAddress = PersonalInformation.UserEmailAccounts[0];

                var emailAccount = new ProfileMailsResponse
                {
                    emailAddress = newEmailAccount,
                    emailId = selectedEmailAddress.emailId,
                    emailTypeCode = selectedEmailAddress.emailTypeCode,
                    paxId = int.Parse(PaxId),
                    preferred = selectedEmailAddress.preferred,
                    verificationCode = selectedEmailAddress.verificationCode
                };

                return emailAccount;
            }
            catch (Exception exc)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the preferences only while the cache is null; failures leave it null, so the
        /// next caller tries again.
        /// </summary>
        private async Task GetCommunicationPreferences()
        {
            try
            {
                if (string.IsNullOrEmpty(PaxId))
                    PaxId = GetPaxId();

                if (CommunicationPreferences == null)
                    CommunicationPreferences = await _myProfileService.GetCommunicationsPreference(PaxId);
            }
            catch (Exception exc)
            { }
        }

        /// <summary>
        /// Reads whether the first preference with this category code is OPT_IN. A missing
        /// category, a failed load or a null status all end in the catch and return true.
        /// </summary>
        private async Task<bool> SwitchStatus(string preferenceName)
        {
            try
            {
                if (CommunicationPreferences == null)
                    await GetCommunicationPreferences();

                // ToList()[0] throws when no entry matches, which is what routes a missing
                // category to the default true.
                return CommunicationPreferences.Where(p => p.eventCommunicationCategoryCode == preferenceName).ToList()[0].statusTypeCode.Equals("OPT_IN");
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Resets every cache so the next getter call fetches fresh data.
        /// </summary>
        public async Task ClearPersonalData()
        {
            // An empty id makes the next method that needs it read it again through GetPaxId.
            PaxId = string.Empty;
            // The new bundle has null parts, so CheckPersonalInformationContent reports it as
            // incomplete and the getters rebuild it.
            PersonalInformation = new PersonalInformationDTO();
            // Resets to an empty object rather than null. GetMoreAboutMe reloads only when items is
            // null, so this empty object still triggers a reload.
            MoreAboutMe = new MoreAboutMeAttributes();
            // Null, so the next member's preferences are fetched again.
            CommunicationPreferences = null;

            // The working copies are also set to null, so a failing fetch in
            // GetUserPersonalInformation starts from a new list instead of appending to the
            // previous member's.
            userPersonalInformation = null;
            userPhoneNumbers = null;
            userEmailAccounts = null;
            userAddresses = null;
            userEnrollmentInformation = null;
            // Awaiting a zero delay returns an already completed task, so the method finishes
            // synchronously while keeping its async signature.
            await Task.Delay(0);
        }

        #endregion
    }
}
