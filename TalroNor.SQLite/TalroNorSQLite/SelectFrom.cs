/*
 * Reads rows back from the local database, each method on its own connection to
 * Utils.DatabasePath. Most failures become fallback values rather than exceptions: an empty string
 * for GetKey and GetCacheValue, null for the nullable and list results, and 0 for the count.
 * Readers that check Utils.TableExists return their default when the table was never created. The
 * cache readers instead create CacheData on demand, and GetCacheValue calls two private helpers
 * that query the same row again on their own connections.
 */
using TalroNor.SQLite.Tables;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tables = TalroNor.SQLite.Tables;

namespace TalroNorSQLite
{
    public static class SelectFrom
    {
        /// <summary>
        /// Contains no await, so the work runs on the calling thread and the task is already
        /// complete when returned. Because ValidateHCPKey sits outside the try, an exception from
        /// it is not swallowed and surfaces when the task is awaited.
        /// </summary>
        public static async Task<string> GetKey(string key)
        {
            key = TalroNor.SQLite.Utils.ValidateHCPKey(key);

            string result = string.Empty;
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<Tables.ValidationKeys>(connection))
                    {
                        // Select runs over the enumerated table, so every row is loaded and the
                        // KeyID match happens in memory. For a missing key, result stays the empty
                        // string.
                        var items = connection.Table<Tables.ValidationKeys>().Select(tbl =>
                        {
                            return tbl;
                        }).ToList();

                        Tables.ValidationKeys _key = items?.Where(x => x.KeyID == key).FirstOrDefault();
                        if (_key != null)
                        {
                            result = _key.KeyValue;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }

            return result;
        }


        /// <summary>
        /// Returns the stored status for an inbox_id, or null when the table or row is missing or a
        /// read fails. The key is matched as given, with no PaxId suffix or filter.
        /// </summary>
        public static int? GetPushwooshMessageKey(string key)
        {
            int? result = null;
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<Tables.PushwooshInbox>(connection))
                    {
                        var items = connection.Table<Tables.PushwooshInbox>().Select(tbl =>
                        {
                            return tbl;
                        }).ToList();

                        Tables.PushwooshInbox inbox = items?.Where(x => x.inbox_id == key).FirstOrDefault();
                        if (inbox != null)
                        {
                            result = inbox.status;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }

            return result;
        }


        /// <summary>
        /// Returns the first row, which after Insert.SaveFavoriteHCP is the only one, or null when
        /// the table is missing, empty or unreadable.
        /// </summary>
        public static Tables.FavoriteHCP GetFavoriteHCP()
        {
            Tables.FavoriteHCP result = null;
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<Tables.FavoriteHCP>(connection))
                    {
                        result = connection.Table<Tables.FavoriteHCP>()
                                           .FirstOrDefault();
                    }
                }
            }
            catch (Exception e)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns only the inbox_ids saved under the current Utils.PaxId. The result is null when
        /// the table is missing or the query fails, and an empty list when nothing matches.
        /// </summary>
        public static List<string> GetAllPushwooshMessageKeys()
        {
            List<string> keys = null;
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<Tables.PushwooshInbox>(connection))
                    {
                        keys = connection.Table<Tables.PushwooshInbox>()
                                         .Where(tbl => tbl.paxID == TalroNor.SQLite.Utils.PaxId)
                                         .ToList()
                                         ?.Select(x => x.inbox_id)
                                         ?.ToList();
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }

            return keys;
        }

        /// <summary>
        /// Returns null when the table was never created, but an empty list when it exists with no
        /// rows; callers see the two cases differently.
        /// </summary>
        public static List<PurchaseCertCart> GetAllPurchaseCerts()
        {
            List<PurchaseCertCart> result = null;
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<PurchaseCertCart>(connection))
                    {
                        result = connection.Table<PurchaseCertCart>().Select(tbl =>
                        {
                            return tbl;
                        }).ToList();
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }

            return result;
        }

        /// <summary>
        /// Has no TableExists check; querying a missing table throws, the catch swallows it, and
        /// the count stays 0.
        /// </summary>
        public static int PurchaseCertsCount()
        {
            int cert_count = 0;
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    var certificates = connection.Table<PurchaseCertCart>()?.ToList();
                    cert_count = certificates.Count();
                }
            }
            catch (Exception ex)
            {
                ;
            }

            return cert_count;
        }

        /// <summary>
        /// Returns the value only when CacheKeyExists and CacheTimeIsValid both pass, each of which
        /// opens another connection and reads the same row. A missing, null-valued or expired entry
        /// gives the empty string, and the row is left in place.
        /// </summary>
        public static string GetCacheValue(string CacheKey)
        {
            string result = "";

            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    connection.CreateTable<Tables.CacheData>();

                    if (CacheKeyExists(CacheKey) && CacheTimeIsValid(CacheKey))
                    {
                        var item = connection.Table<Tables.CacheData>()
                                             .Where(tbl => tbl.CacheID == CacheKey)
                                             .FirstOrDefault();

                        if (item != null)
                        {
                            result = item.CacheValue;
                        }
                    }
                }
            }
            catch (SQLite.SQLiteException)
            {}

            return result;
        }

        /// <summary>
        /// Valid while CacheDuration exceeds the minutes since Expiration: a 30-minute entry
        /// written 10 minutes ago gives 30 &gt; 10, so it is valid, while at exactly 30 minutes it
        /// gives 30 &gt; 30, which is false. Both sides use DateTime.Now local time, matching
        /// Insert.SaveCache.
        /// </summary>
        private static bool CacheTimeIsValid(string CacheKey)
        {
            bool result = false;

            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    connection.CreateTable<Tables.CacheData>();

                    var item = connection.Table<Tables.CacheData>()
                                         .Where(tbl => tbl.CacheID == CacheKey)
                                         .FirstOrDefault();

                    if (item != null)
                    {
                        var diffInMinutes = (DateTime.Now - item.Expiration).TotalMinutes;

                        result = item.CacheDuration > diffInMinutes;
                    }
                }
            }
            catch (SQLite.SQLiteException)
            {}

            return result;
        }

        /// <summary>
        /// True only when a row exists and its CacheValue is not null, so an entry saved with a
        /// null value counts as missing. Unlike the other cache readers, it catches every
        /// exception.
        /// </summary>
        private static bool CacheKeyExists(string CacheKey)
        {
            bool result = false;

            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    connection.CreateTable<Tables.CacheData>();

                    var item = connection.Table<Tables.CacheData>()
                                         .Where(tbl => tbl.CacheID == CacheKey)
                                         .FirstOrDefault();

                    result = item?.CacheValue != null;
                }
            }
            catch (Exception e)
            {}

            return result;
        }
    }
}
