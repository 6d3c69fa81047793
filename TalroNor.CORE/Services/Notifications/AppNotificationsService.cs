/*
 * Keeps the Pushwoosh inbox for the current pax and exposes it to bindings as an observable
 * collection with an unread count, raising change notifications through BindableService. LoadData
 * merges remote messages with statuses kept in local storage. ReadMessage and RemoveMessage then
 * search only the loaded collection and send status changes to both Pushwoosh and local storage.
 * Push tokens are registered and cleared in secure storage. A stored "redirection" key is turned
 * into navigation data for deep links and then deleted.
 */
using TalroNor.CORE.Commons;
using TalroNor.CORE.Commons.Enums;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Offers;
using TalroNor.CORE.Interfaces.Storage;
using TalroNor.CORE.Models;
using TalroNor.CORE.Models.EarnPoints;
using TalroNor.Common.DTOs;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Notifications;
using TalroNor.Common.Services.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace TalroNor.CORE.Services.Notifications
{
    public class AppNotificationsService : BindableService, IAppNotificationsService
    {
        private readonly IPushwooshService _pushwooshService;
        private readonly ILocalStorageService _localStorageService;
        private readonly ISecureStorageService _secureStorageService;
        private readonly IAppLoggerService _appLogger;
        private readonly IOffersService _offersService;
        private readonly IMyProfileService _myProfileService;

        /// <summary>
        /// Backing field for MessagesCount; it is changed only through SetProperty so bindings are
        /// notified.
        /// </summary>
        private int _messagesCount;

        /// <summary>
        /// The same instance is assigned to InboxMessages in the constructor. ClearInboxData clears
        /// this field while the other methods use InboxMessages, so the two stay in step only while
        /// the setter is not used.
        /// </summary>
        private readonly ObservableCollection<InboxMessageDTO> _inboxMessages;
        public int MessagesCount { get { return _messagesCount; } }
        public ObservableCollection<InboxMessageDTO> InboxMessages { get; set; }

        public AppNotificationsService(IPushwooshService pushwooshService
            , ILocalStorageService localStorageService
            , ISecureStorageService secureStorageService
            , IAppLoggerService appLogger
            , IOffersService offersService
            , IMyProfileService myProfileService)
        {
            _pushwooshService = pushwooshService;
            _localStorageService = localStorageService;
            _secureStorageService = secureStorageService;
            _appLogger = appLogger;
            _offersService = offersService;
            _myProfileService = myProfileService;
            _inboxMessages = new ObservableCollection<InboxMessageDTO>();

            InboxMessages = _inboxMessages;
        }

        public async Task LoadData()
        {
            try
            {
                // "LastInboxMessage" holds the id saved by the previous load and is passed to
                // GetMessages together with the pax id.
                var lastMessageObj = await _localStorageService.Get<StoredValueDTO, string>("LastInboxMessage");
                var lastMessage = lastMessageObj.Value;

                var remoteMessages = (await _pushwooshService.GetMessages(_myProfileService.PaxId, lastMessage)).ToList();
                IEnumerable<InboxMessageDTO> storedMessages = await _localStorageService.FindAll<InboxMessageDTO>();
                // Keeps only stored messages that belong to the current pax.
                storedMessages = storedMessages.Where(message => message.PaxID == _myProfileService.PaxId); //filter by paxId
                var tasks = new List<Task>();

                // A stored status overrides the remote one, so local read or deleted state
                // survives a reload. Stored messages that no longer come back from the server are
                // deleted from local storage.
                if (storedMessages != null && storedMessages.Count() > 0)
                {
                    foreach (var storedMessage in storedMessages)
                    {
                        var match = remoteMessages.FirstOrDefault(message => message.Id == storedMessage.Id);
                        if (match != null)
                            match.Status = storedMessage.Status;

                        else
                            tasks.Add(_localStorageService.Delete<InboxMessageDTO, string>(storedMessage.Id));
                    }
                }

                // Rebuilds the bound collection: newest Order first, Deleted messages left out.
                // All with a predicate that returns true is used only to visit every element.
                InboxMessages.Clear();
                remoteMessages.OrderByDescending(message => message.Order)
                              .Where(message => message.Status != (int)InboxStatus.Deleted)
                              .All(message => { InboxMessages.Add(message); return true; }
                              );

                // Saves the id of the first message in the order received, not the sorted order;
                // it is null when no messages came back.
                await _localStorageService.Add<StoredValueDTO>(new StoredValueDTO() { Key = "LastInboxMessage", Value = remoteMessages.FirstOrDefault()?.Id });

                // Counts unread messages after the merge: with 3 remote unread messages, one of
                // them stored locally as Read, the count is 2.
                SetProperty(ref _messagesCount, remoteMessages.Count(message => message.Status == (int)InboxStatus.Unread), nameof(MessagesCount));
                RaisePropertyChanged(nameof(InboxMessages));
            }
            catch (Exception ex)
            {
                _appLogger.AddError(ex);
            }
        }

        /// <summary>
        /// Registers the device, then the user, for this pax and keeps both returned tokens.
        /// </summary>
        public async Task Register()
        {
            try
            {
                var pushTokenDevice = await _pushwooshService.Register(_myProfileService.PaxId);
                var pushTokenUser = await _pushwooshService.RegisterUser(_myProfileService.PaxId);

                await _secureStorageService.SetAsync("PushToken", pushTokenDevice);
                await _secureStorageService.SetAsync("PushTokenUser", pushTokenUser);
            }
            catch (Exception ex)
            {
                _appLogger.AddError(ex);
            }
        }
        /// <summary>
        /// Does nothing unless a device token is stored. It unregisters the device from Pushwoosh
        /// and clears both stored tokens.
        /// </summary>
        public async Task Unregister()
        {
            // The registration check runs outside the try, so a storage failure there reaches the
            // caller.
            if (await IsDeviceRegistered())
            {
                try
                {
                    await _pushwooshService.Unregister();

                    // Empty strings are what IsDeviceRegistered treats as not registered.
                    await _secureStorageService.SetAsync("PushToken", string.Empty);

                    await _secureStorageService.SetAsync("PushTokenUser", string.Empty);
                }
                catch (Exception ex)
                {
                    _appLogger.AddError(ex);
                }
            }
        }

        /// <summary>
        /// SingleOrDefault throws if two loaded messages share an id; that exception is caught and
        /// logged.
        /// </summary>
        public async Task RemoveMessage(string id)
        {
            try
            {
                var targetMessage = InboxMessages.SingleOrDefault(message => message.Id == id);

                if (targetMessage != null && targetMessage.Status != (int)InboxStatus.Deleted)
                {
                    // Seconds since the Unix epoch, sent with the status change.
                    int pwTime = GetTimestampFor(DateTime.Now.ToUniversalTime());

                    // Setting PaxID lets LoadData's pax filter find the stored copy later.
                    targetMessage.Status = (int)InboxStatus.Deleted;
                    targetMessage.PaxID = _myProfileService.PaxId;

                    await _pushwooshService.UpdateMessage(targetMessage, pwTime);
                    await _localStorageService.Update<InboxMessageDTO>(targetMessage);

                    // The message is removed from the bound collection, and the count is
                    // recomputed from what is left.
                    InboxMessages.Remove(targetMessage);

                    SetProperty(ref _messagesCount, InboxMessages.Count(message => message.Status == (int)InboxStatus.Unread), nameof(MessagesCount));
                    RaisePropertyChanged(nameof(InboxMessages));
                }
            }
            catch (Exception ex)
            {
                _appLogger.AddError(ex);
            }
        }

        public async Task ReadMessage(string id)
        {
            try
            {
                var targetMessage = InboxMessages.SingleOrDefault(message => message.Id == id);

                // Only Unread messages change; messages that are already Read or Deleted are left
                // as they are.
                if (targetMessage != null && targetMessage.Status == (int)InboxStatus.Unread)
                {
                    int pwTime = GetTimestampFor(DateTime.Now.ToUniversalTime());

                    targetMessage.Status = (int)InboxStatus.Read;
                    targetMessage.PaxID = _myProfileService.PaxId;

                    await _pushwooshService.UpdateMessage(targetMessage, pwTime);
                    // Saving the Read status locally keeps it read when LoadData merges it on the
                    // next load.
                    await _localStorageService.Add<InboxMessageDTO>(targetMessage);

                    SetProperty(ref _messagesCount, InboxMessages.Count(message => message.Status == (int)InboxStatus.Unread), nameof(MessagesCount));
                    RaisePropertyChanged(nameof(InboxMessages));
                }
            }
            catch (Exception ex)
            {
                _appLogger.AddError(ex);
            }
        }

        /// <summary>
        /// A null or empty token both count as not registered.
        /// </summary>
        private async Task<bool> IsDeviceRegistered()
        {
            var deviceToken = await _secureStorageService.GetAsync("PushToken");
            deviceToken = deviceToken ?? string.Empty;

            return deviceToken.Length > 0;
        }

        private int GetTimestampFor(DateTime date)
        {
            var pwUnixTimeZero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Whole seconds from the epoch; for example midnight UTC at the start of the year 2000
            // gives 946684800.
            var unixTimestamp = (int)(date - pwUnixTimeZero).TotalSeconds;

            return unixTimestamp;
        }

        /// <summary>
        /// Returns a dictionary with "destination" and, for offers, possibly "parameters". It is
        /// empty when nothing is stored and null on any exception.
        /// </summary>
        public async Task<Dictionary<string, object>> ReadDeeplinkNotification()
        {
            try
            {
                var deeplinkData = new Dictionary<string, object>();

                var destination = (await _localStorageService.Get<StoredValueDTO, string>("redirection")).Value;
                if (!string.IsNullOrEmpty(destination))
                {
                    switch (destination)
                    {
                        case "Offers":
                            var parameters = new Dictionary<string, object>();
                            var promoId = 0;
                            // A missing or non-numeric promoId leaves 0.
                            int.TryParse((await _localStorageService.Get<StoredValueDTO, string>("promoId")).Value, out promoId);
                            var activeOffers = await _offersService.GetActiveTopItems();
                            // With no active offers the "parameters" key is not added at all; with
                            // offers but no match it is added as null.
                            if (activeOffers.Count > 0)
                            {
                                var matchOffer = activeOffers.Where(item => item.promoId.Equals(promoId)).ToList();
                                if (matchOffer.Count > 0)
                                {
                                    var offer = matchOffer[0];

                                    var date = new DateTime();
                                    // A default DateTime means no end date, so the text is the
                                    // start date alone; otherwise it is the start date, then "- ",
                                    // then the end date.
                                    var endDateText = offer.endDate != date ? $"- {offer.endDate.ToShortDateString()}" : string.Empty;
                                    var dateText = string.Format("{0}{1}", 
                                        offer.startDate.ToShortDateString(), endDateText);

                                    parameters.Add("promoId", offer.promoId);
                                    parameters.Add("promoName", offer.promoName);
                                    parameters.Add("promoDate", dateText);
                                    deeplinkData.Add("parameters", parameters);

                                    // The fromDeeplink flag is set only when a matching offer was
                                    // found.
                                    await _localStorageService.Add<StoredValueDTO>(new StoredValueDTO() { Key = "fromDeeplink", Value = "true" });
                                }
                                else
                                {
                                    deeplinkData.Add("parameters", null);
                                }
                            }

                            // The stored promoId is consumed whether or not an offer matched.
                            await _localStorageService.Delete<StoredValueDTO, string>("promoId");

                            deeplinkData.Add("destination", destination);
                            break;
                        // These destinations set no fromDeeplink flag.
                        case "Specialist":
                        case "ProfilePage":
                            deeplinkData.Add("destination", destination);
                            break;
                        case "PurchaseCertsPage":
                        case "ActivitySummary":
                        case "AvailableCetificates":
                            deeplinkData.Add("destination", destination);
                            await _localStorageService.Add<StoredValueDTO>(new StoredValueDTO() { Key = "fromDeeplink", Value = "true" });
                            break;
                    }

                    // Deleted for any non-empty value, including unrecognized ones that add
                    // nothing, so each stored redirection is handled once.
                    await _localStorageService.Delete<StoredValueDTO, string>("redirection");
                }
                return deeplinkData;
            }
            catch (Exception e)
            {
                // Writes to the console, not to the app logger.
                Console.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Empties the collection and sets the count to 0. Task.Delay(0) completes at once; the
        /// method does no other awaited work.
        /// </summary>
        public async Task ClearInboxData()
        {
            _inboxMessages.Clear();

            SetProperty(ref _messagesCount, 0, nameof(MessagesCount));
            await Task.Delay(0);
        }
    }
}
