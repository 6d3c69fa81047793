/*
 * Declares the push service contract: setting device parameters, registering and unregistering,
 * reading and updating inbox messages, sending events, and reading tags.
 */
using TalroNor.CORE.Models.Pushwoosh.Response;
using TalroNor.Common.DTOs;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace TalroNor.CORE.Interfaces
{
    public interface IPushwooshService
    {
        /// <summary>
        /// Both parameter methods return void, so their effect lies in the implementation's own
        /// state or side effects; optional arguments left out default to null.
        /// </summary>
        void SetParameters(string application, string hwId, string pushToken = null, int? deviceType = null);

        void GetPushwooshParameters(string application, string hwId, string pushToken = null, int? deviceType = null, string lastInboxMessage = null, string hash = null, string inboxId = null, int? messageStatus = null, int? messageTime = null);

        Task<ObservableCollection<Message>> GetInbox();

        Task<InboxStatusResponse> UpdateInboxStatus();

        /// <summary>
        /// Synchronous, unlike the other inbox calls.
        /// </summary>
        int inboxBadgeCount();

        Task<string> Register(string paxId);

        Task<string> RegisterUser(string paxId);

        Task Unregister();

        /// <summary>
        /// lastId defaults to null when omitted.
        /// </summary>
        Task<IEnumerable<InboxMessageDTO>> GetMessages(string paxId, string lastId = null);

        Task UpdateMessage(InboxMessageDTO message, int timestamp);

        Task SetEvent(string anEvent, Dictionary<string, string> attributes);

        Task<Dictionary<string, string>> GetTags();

        Task<KeyValuePair<string, string>> GetTag(string key);
    }
}
