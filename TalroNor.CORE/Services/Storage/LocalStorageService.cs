/*
 * Routes generic storage calls to one of two repositories by comparing T with InboxMessageDTO or
 * StoredValueDTO. The match is on the exact type, so a subclass or any other type falls through.
 * In that case Add, Delete and Update return false, Get returns default(T) and FindAll returns an
 * empty list. Clear is the exception and empties both repositories whatever T is.
 */
using TalroNor.CORE.Interfaces.Storage;
using TalroNor.Common.DTOs;
using TalroNor.Common.Repositories;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TalroNor.CORE.Services.Storage
{
    public class LocalStorageService : ILocalStorageService
    {
        private readonly IInboxMessagesRepository _inboxMessagesRepository;
        private readonly IStoredValuesRepository _storedValuesRepository;

        public LocalStorageService(IInboxMessagesRepository inboxMessagesRepository, IStoredValuesRepository storedValuesRepository)
        {
            _inboxMessagesRepository = inboxMessagesRepository;
            _storedValuesRepository = storedValuesRepository;
        }

        /// <summary>
        /// Convert.ChangeType gives the generic item the DTO's static type for the repository call;
        /// T is already that type whenever a branch runs.
        /// </summary>
        public async Task<bool> Add<T>(T item)
        {
            var valueType = typeof (T);
            var result = false;
             
            // Adding inbox message
            if (valueType == typeof (InboxMessageDTO))
            {
                var messageDto = (InboxMessageDTO)System.Convert.ChangeType(item, typeof (InboxMessageDTO));
                result =  await _inboxMessagesRepository.Add(messageDto);
                return result;
            }

            // Add stored value
            if (valueType == typeof(StoredValueDTO))
            {
                var storedValueDto = (StoredValueDTO)System.Convert.ChangeType(item, typeof(StoredValueDTO));
                result = await _storedValuesRepository.Add(storedValueDto);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Select produces the cast items lazily, so they are converted only when the repository
        /// enumerates the sequence; a null element stays null.
        /// </summary>
        public async Task<bool> Add<T>(IEnumerable<T> items)
        {
            var valueType = typeof(T);
            var result = false;

            // Adding inbox message
            if (valueType == typeof(InboxMessageDTO))
            {
                result = await _inboxMessagesRepository.Add(items.Select(item => item as InboxMessageDTO));
            }

            // Add stored value
            if (valueType == typeof(StoredValueDTO))
            {
                result = await _storedValuesRepository.Add(items.Select(item => item as StoredValueDTO));
            }
            return result;
        }

        /// <summary>
        /// The key is not checked here and goes as given to the repository chosen by T.
        /// </summary>
        public async Task<bool> Delete<T, TPrimaryKey>(TPrimaryKey primaryKey)
        {
            var valueType = typeof(T);
            var result = false;
            
            // Delete inbox message
            if (valueType == typeof(InboxMessageDTO))
            {
                result = await _inboxMessagesRepository.Delete(primaryKey);
            }

            // Delete stored value
            if (valueType == typeof(StoredValueDTO))
            {
                result = await _storedValuesRepository.Delete(primaryKey);
            }


            return result;
        }

        /// <summary>
        /// T is not used. Every stored value is deleted first, then every inbox message. If the
        /// first delete throws, the exception propagates and the inbox messages remain.
        /// </summary>
        public async Task Clear<T>()
        {
            // Delete all stored values
            await _storedValuesRepository.DeleteAll();

            // Delete all inbox messages
            await _inboxMessagesRepository.DeleteAll();
        }

        /// <summary>
        /// Only inbox messages are read, so asking for StoredValueDTO also returns an empty list.
        /// The returned sequence is lazy, and each message is converted to T as the caller
        /// enumerates it.
        /// </summary>
        public async Task<IEnumerable<T>> FindAll<T>()
        {
            if (typeof(T) == typeof(InboxMessageDTO))
            {
                var inboxMessages = await _inboxMessagesRepository.FindAll();
                return inboxMessages.Select(item => (T) System.Convert.ChangeType(item, typeof(T)));
            }


            return new List<T>();
        }

        /// <summary>
        /// An unmatched T yields default(T), which is null for reference types.
        /// </summary>
        public async Task<T> Get<T, TPrimaryKey>(TPrimaryKey primaryKey)
        {
            var valueType = typeof(T);
            var result = default(T);

            // Get Inbox message object
            if (valueType == typeof (InboxMessageDTO))
            {
                var inboxMessage = await _inboxMessagesRepository.Get(primaryKey);
                result = (T) System.Convert.ChangeType(inboxMessage, typeof (T));
            }

            // Get stored value object
            else if (valueType == typeof(StoredValueDTO))
            {
                var storedValue = await _storedValuesRepository.Get(primaryKey);
                result = (T)System.Convert.ChangeType(storedValue, typeof(T));
            }

            return result;
        }

        /// <summary>
        /// Types other than the two DTOs return false without touching storage.
        /// </summary>
        public async Task<bool> Update<T>(T item)
        {
            var valueType = typeof(T);
            var result = false;

            // Update Inbox message object
            if (valueType == typeof(InboxMessageDTO))
            {
                result = await _inboxMessagesRepository.Update(item as InboxMessageDTO);
            }

            // Update stored value object
            else if (valueType == typeof(StoredValueDTO))
            {
                result = await _storedValuesRepository.Update(item as StoredValueDTO);
            }

            return result;
        }
    }
}
