/*
 * Converts between the SQLite table classes and their DTOs field by field, and tells callers which
 * table class stores a given DTO type. Map supports exactly four directions: PushwooshInbox to and
 * from InboxMessageDTO, and ValidationKeys to and from StoredValueDTO. Any other pair, or a null
 * source, yields a freshly constructed destination with default values. An exception during
 * copying is caught and ignored, and whatever was copied so far is returned.
 */
using TalroNor.Common.DTOs;
using TalroNor.SQLite.Tables;
using System;

namespace TalroNor.SQLite
{
	class Mapper
	{
        /// <summary>
        /// Branches are chosen by comparing the generic type arguments, so a new table/DTO pair
        /// needs its own pair of branches here and a matching case in MapType.
        /// </summary>
        public static TDestiny Map<TSource, TDestiny>(TSource source) where TDestiny : class, new()
                                                                      where TSource : class, new()
		{
            TDestiny destiny = new TDestiny();
            
            Type sourceType = typeof(TSource);
            Type destinyType = typeof(TDestiny);

            try
            {                
                if (source != null)
                {
                    //PushwooshInbox y InboxMessageDTO
                    if (typeof(InboxMessageDTO) == destinyType && typeof(PushwooshInbox) == sourceType)
                    {
                        PushwooshInbox sourceTyped = source as PushwooshInbox;

                        (destiny as InboxMessageDTO).Id = sourceTyped.inbox_id;
                        (destiny as InboxMessageDTO).Status = sourceTyped.status;
                        (destiny as InboxMessageDTO).PaxID = sourceTyped.paxID;
                    }
                    else if (typeof(PushwooshInbox) == destinyType && typeof(InboxMessageDTO) == sourceType)
                    {
                        InboxMessageDTO sourceTyped = source as InboxMessageDTO;

                        (destiny as PushwooshInbox).inbox_id = sourceTyped.Id;
                        (destiny as PushwooshInbox).status = sourceTyped.Status;
                        (destiny as PushwooshInbox).paxID = sourceTyped.PaxID;
                    }

                    // ValidationKeys y StoredValueDTO
                    if (typeof(StoredValueDTO) == destinyType && typeof(ValidationKeys) == sourceType)
                    {
                        ValidationKeys sourceTyped = source as ValidationKeys;

                        (destiny as StoredValueDTO).Key = sourceTyped.KeyID;
                        (destiny as StoredValueDTO).Value = sourceTyped.KeyValue;
                    }
                    else if (typeof(ValidationKeys) == destinyType && typeof(StoredValueDTO) == sourceType)
                    {
                        StoredValueDTO sourceTyped = source as StoredValueDTO;

                        (destiny as ValidationKeys).KeyID = sourceTyped.Key;
                        (destiny as ValidationKeys).KeyValue = sourceTyped.Value;

                    }
                }
            }
            catch (Exception e){}

            return destiny;
        }

        /// <summary>
        /// Returns the table class that stores DTO type T, or typeof(object) for any other T,
        /// including the table classes themselves; for example, MapType&lt;StoredValueDTO&gt;()
        /// gives ValidationKeys.
        /// </summary>
        public static Type MapType<T>()
        {
            Type type = typeof(object);

            if (typeof(T) == typeof(InboxMessageDTO))
            {
                type = typeof(PushwooshInbox);
            }
            else if (typeof(T) == typeof(StoredValueDTO))
            {
                type = typeof(ValidationKeys);
            }

            return type;
        }
	}
}
