/*
 * Sends device registration, inbox reads, inbox status updates, events and tag reads to the
 * Pushwoosh REST API, each through the base service's PostAsync. Application code, hardware id and
 * device type come from overrides set by SetParameters or GetPushwooshParameters, and fall back to
 * the Pushwoosh SDK values and Android type 3 while null. GetInbox caches the messages it fetches
 * so inboxBadgeCount can count them without another call. UpdateInboxStatus posts the message
 * fields stored earlier by GetPushwooshParameters, so that call must come first. GetInbox,
 * UpdateInboxStatus and SetEvent read the member id from secure storage.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TalroNor.Common.DTOs;
using TalroNor.CORE.Base;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Commons.Enums;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models.Pushwoosh.Request;
using TalroNor.CORE.Models.Pushwoosh.Response;
using Xamarin.Essentials;

namespace TalroNor.CORE.Services.Notifications
{
    /// <summary>
    /// Device registration, inbox and events over the Pushwoosh REST API. Application, hardware id
    /// and push token default to the device's Pushwoosh SDK values until SetParameters gives others.
    /// </summary>
    public class PushwooshService : PushwooshBaseService, IPushwooshService
    {
        // Pushwoosh's device type for Android.
        private const int AndroidDeviceType = 3;

        /// <summary>
        /// A null override means the SDK value is used, and for the push token the SDK token is
        /// read at registration. _lastInboxMessage is where GetInbox starts, and _hash and _inboxId
        /// pick the message UpdateInboxStatus posts.
        /// </summary>
        private string _application, _hwId, _pushToken, _lastInboxMessage, _hash, _inboxId;
        /// <summary>
        /// When null, _messageStatus and _messageTime go out as 0 in the status request.
        /// </summary>
        private int? _deviceType, _messageStatus, _messageTime;
        /// <summary>
        /// Starts empty, so inboxBadgeCount returns 0 before the first GetInbox.
        /// </summary>
        private List<Message> _inbox = new List<Message>();

        /// <summary>
        /// Read again on every access, so setting an override back to null returns to the SDK
        /// value.
        /// </summary>
        private string Application => _application ?? global::Pushwoosh.PushManager.Instance.AppCode;
        private string HwId => _hwId ?? global::Pushwoosh.PushManager.Instance.HardwareId;
        private int DeviceType => _deviceType ?? AndroidDeviceType;

        /// <summary>
        /// Replaces all four overrides at once. A null argument resets that value to its default
        /// and does not keep the previous one.
        /// </summary>
        public void SetParameters(string application, string hwId, string pushToken = null, int? deviceType = null)
        {
            _application = application;
            _hwId = hwId;
            _pushToken = pushToken;
            _deviceType = deviceType;
        }

        /// <summary>
        /// Every call resets all nine fields, so an argument left out clears the value an earlier
        /// call set.
        /// </summary>
        public void GetPushwooshParameters(string application, string hwId, string pushToken = null, int? deviceType = null, string lastInboxMessage = null, string hash = null, string inboxId = null, int? messageStatus = null, int? messageTime = null)
        {
            SetParameters(application, hwId, pushToken, deviceType);
            _lastInboxMessage = lastInboxMessage;
            _hash = hash;
            _inboxId = inboxId;
            _messageStatus = messageStatus;
            _messageTime = messageTime;
        }

        /// <summary>
        /// Fetches the member's messages after _lastInboxMessage and keeps them for
        /// inboxBadgeCount. The returned collection is a new one, so changes to it do not alter the
        /// cache.
        /// </summary>
        public async Task<ObservableCollection<Message>> GetInbox()
        {
            _inbox = await Inbox(await SecureStorage.GetAsync(SecureStorageKeys.PaxId), _lastInboxMessage);
            return new ObservableCollection<Message>(_inbox);
        }

        public async Task<InboxStatusResponse> UpdateInboxStatus() =>
            await PostAsync<InboxStatusResponse>(PushwooshApi.MessageStatus(), new InboxStatusRequest
            {
                request = new RequestInboxStatus { application = Application, inbox_code = _inboxId, hash = _hash, hwid = HwId, time = _messageTime ?? 0, userId = await SecureStorage.GetAsync(SecureStorageKeys.PaxId), status = _messageStatus ?? 0, device_type = DeviceType }
            });

        /// <summary>
        /// Unread messages of the last GetInbox.
        /// </summary>
        public int inboxBadgeCount() => _inbox.Count(message => message.status == (int)InboxStatus.Unread);

        /// <summary>
        /// Returns the push token registered, or an empty string when Pushwoosh refused it.
        /// </summary>
        public async Task<string> Register(string paxId) => await RegisterAt(PushwooshApi.RegisterEndpoint(), paxId);

        /// <summary>
        /// Same as Register, but posts to the register-user endpoint.
        /// </summary>
        public async Task<string> RegisterUser(string paxId) => await RegisterAt(PushwooshApi.RegisterUserEndpoint(), paxId);

        public async Task Unregister() =>
            await PostAsync<UnregisterDeviceResponse>(PushwooshApi.UnregisterEndpoint(), new UnregisterRequest { request = new UnregisterDeviceRequest { application = Application, hwid = HwId } });

        /// <summary>
        /// Tags each DTO with paxId so UpdateMessage can send it back as userId. ToList runs the
        /// mapping once, before the result is returned.
        /// </summary>
        public async Task<IEnumerable<InboxMessageDTO>> GetMessages(string paxId, string lastId = null) =>
            (await Inbox(paxId, lastId)).Select(message => new InboxMessageDTO
            {
                Id = message.inbox_id, Status = message.status, Rt = message.rt, SendDate = message.send_date, Order = message.order, Title = message.title,
                Text = message.text, ActionType = message.action_type, ActionParams = message.action_params, Image = message.image, Hash = message.hash, PaxID = paxId
            }).ToList();

        /// <summary>
        /// Uses the message's own id, hash, status and member id with the given timestamp, where
        /// UpdateInboxStatus uses the stored fields.
        /// </summary>
        public async Task UpdateMessage(InboxMessageDTO message, int timestamp) =>
            await PostAsync<InboxStatusResponse>(PushwooshApi.MessageStatus(), new InboxStatusRequest
            {
                request = new RequestInboxStatus { application = Application, inbox_code = message.Id, hash = message.Hash, hwid = HwId, time = timestamp, userId = message.PaxID, status = message.Status, device_type = DeviceType }
            });

        /// <summary>
        /// The '@' lets the C# keyword 'event' serve as the JSON property name. The reply is read
        /// as a JObject and then discarded.
        /// </summary>
        public async Task SetEvent(string anEvent, Dictionary<string, string> attributes) =>
            await PostAsync<JObject>(PushwooshApi.PostEventEndpoint(), new
            {
                request = new { application = Application, hwid = HwId, userId = await SecureStorage.GetAsync(SecureStorageKeys.PaxId), @event = anEvent, attributes }
            });

        public async Task<Dictionary<string, string>> GetTags()
        {
            var answer = await PostAsync<JObject>(PushwooshApi.GetTagsEndpoint(), new { request = new { application = Application, hwid = HwId } });
            // A missing answer, a missing path or a result that is not an object gives an empty
            // dictionary. For example, a result of {"Language":"en"} gives one entry, Language →
            // en.
            return (answer?["response"]?["result"] as JObject)?.Properties().ToDictionary(tag => tag.Name, tag => tag.Value.ToString()) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// When no tag has the key, FirstOrDefault returns a default pair whose Key and Value are
        /// null.
        /// </summary>
        public async Task<KeyValuePair<string, string>> GetTag(string key) =>
            (await GetTags()).FirstOrDefault(tag => tag.Key == key);

        private async Task<string> RegisterAt(string endpoint, string paxId)
        {
            // The token is resolved once, so the same value is both sent and returned.
            var pushToken = _pushToken ?? global::Pushwoosh.PushManager.Instance.PushToken;
            var response = await PostAsync<RegisterDeviceResponse>(endpoint, new RegisterRequest
            {
                request = new RegisterDeviceRequest { application = Application, push_token = pushToken, hwid = HwId, device_type = DeviceType, userId = paxId }
            });
            // Only status_code 200 counts as success. A null response or any other code gives an
            // empty string.
            return response?.status_code == 200 ? pushToken : string.Empty;
        }

        private async Task<List<Message>> Inbox(string userId, string lastCode)
        {
            // Asks for at most 100 messages, with lastCode passed as last_code.
            var response = await PostAsync<InboxResponse>(PushwooshApi.GetInboxMessages(), new InboxRequest
            {
                request = new Request { application = Application, userId = userId, hwid = HwId, last_code = lastCode, count = 100 }
            });
            // A null answer or missing messages gives an empty list, so callers never receive
            // null.
            return response?.response?.messages ?? new List<Message>();
        }
    }
}
