/*
 * Writes rows for keys, the favorite record, inbox message status, cart certificates and cache
 * entries. Each method creates its table first if needed, so writers work on a fresh database.
 * Each one writes with InsertOrReplace, so a row whose primary key already exists is overwritten.
 * The async methods catch every exception and print it, while the synchronous ones catch only
 * SQLiteException, so other failures reach the caller.
 */
using System;
using System.Threading.Tasks;
using Tables = TalroNor.SQLite.Tables;

namespace TalroNorSQLite
{
    /// <summary>
    /// Static helpers that create tables on demand and write rows; each method opens its own
    /// connection (the asynchronous ones share sqlite-net's pooled connection to the file, which
    /// stays open, since the repositories use it at the same time).
    /// </summary>
    public static class Insert
    {
        /// <summary>
        /// KeyID goes through ValidateHCPKey, so a listed key K with PaxId P is saved as KP, while
        /// other keys are saved unchanged. SelectFrom.GetKey and DeleteFrom.DeleteKey apply the
        /// same rewrite, so all three must stay in step.
        /// </summary>
        public async static Task SaveKey(string KeyID, string KeyValue)
        {
            try
            {
                KeyID = TalroNor.SQLite.Utils.ValidateHCPKey(KeyID);

                SQLite.SQLiteAsyncConnection asyncConnection = new SQLite.SQLiteAsyncConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                                storeDateTimeAsTicks: true);
                await asyncConnection.CreateTableAsync<Tables.ValidationKeys>();

                Tables.ValidationKeys model = new Tables.ValidationKeys
                {
                    KeyID = KeyID,
                    KeyValue = KeyValue
                };

                await asyncConnection.InsertOrReplaceAsync(model);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Clears the table first, so after a successful call the only row is favHCP, which is what
        /// SelectFrom.GetFavoriteHCP returns. DeleteFavoriteHCP runs synchronously on its own
        /// connection and skips a missing table, which CreateTableAsync then creates. A failure
        /// after the delete leaves the table empty.
        /// </summary>
        public async static Task SaveFavoriteHCP(Tables.FavoriteHCP favHCP)
        {
            try
            {
                DeleteFrom.DeleteFavoriteHCP();

                SQLite.SQLiteAsyncConnection asyncConnection = new SQLite.SQLiteAsyncConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                                storeDateTimeAsTicks: true);
                await asyncConnection.CreateTableAsync<Tables.FavoriteHCP>();

                await asyncConnection.InsertOrReplaceAsync(favHCP);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Stamps the row with the current Utils.PaxId, which SelectFrom.GetAllPushwooshMessageKeys
        /// filters on. Saving a status again for the same messageID replaces the whole row,
        /// including paxID.
        /// </summary>
        public static void SavePushwooshMessageStatus(string messageID, int inboxStatus)
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    connection.CreateTable<Tables.PushwooshInbox>();

                    Tables.PushwooshInbox inbox = new Tables.PushwooshInbox
                    {
                        inbox_id = messageID,
                        status = inboxStatus,
                        paxID = TalroNor.SQLite.Utils.PaxId
                    };

                    connection.InsertOrReplace(inbox);
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Looks up the stored rows with the same certificateCategoryId and compares only the first
        /// one's Quantity with its MaxCertQuantity. With no stored row, or with Quantity 1 and max
        /// 2, the row is written. With Quantity 2 and max 2, nothing is written and no error is
        /// raised.
        /// </summary>
        public static void SavePurchaseCert(Tables.PurchaseCertCart purchaseCertCart)
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    connection.CreateTable<Tables.PurchaseCertCart>();

                    var items = connection.Table<Tables.PurchaseCertCart>()
                                          .Where(tbl => tbl.certificateCategoryId == purchaseCertCart.certificateCategoryId)
                                          .ToList();

                    if (items.Count == 0)
                    {
                        connection.InsertOrReplace(purchaseCertCart);
                    }
                    else // Avoid purse certificates that aren't allowed to have more of one per code
                    {
                        if (items[0].Quantity < items[0].MaxCertQuantity)
                        {
                            connection.InsertOrReplace(purchaseCertCart);
                        }
                    }
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Follows the same flow as SavePurchaseCert, except the comparison is &lt;=, so a category
        /// already at its maximum (Quantity 2, max 2) is still written. Because the write is
        /// InsertOrReplace, a purchaseCertCart carrying an existing CertID overwrites that row.
        /// </summary>
        public static void RemovePurchaseCert(Tables.PurchaseCertCart purchaseCertCart)
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    connection.CreateTable<Tables.PurchaseCertCart>();

                    var items = connection.Table<Tables.PurchaseCertCart>()
                                          .Where(tbl => tbl.certificateCategoryId == purchaseCertCart.certificateCategoryId)
                                          .ToList();

                    if (items.Count == 0)
                    {
                        connection.InsertOrReplace(purchaseCertCart);
                    }
                    else // Avoid purse certificates that aren't allowed to have more of one per code
                    {
                        if (items[0].Quantity <= items[0].MaxCertQuantity)
                        {
                            connection.InsertOrReplace(purchaseCertCart);
                        }
                    }
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Expiration is set to the write time. SelectFrom.CacheTimeIsValid compares the minutes
        /// elapsed since then with CacheDuration, and writing the same key again resets both the
        /// value and that clock.
        /// </summary>
        public static void SaveCache(string CacheKey, string CacheValue, int MinutesDuration)
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    connection.CreateTable<Tables.CacheData>();

                    Tables.CacheData cache = new Tables.CacheData
                    {
                        CacheID = CacheKey,
                        CacheValue = CacheValue,
                        CacheDuration = MinutesDuration,
                        Expiration = DateTime.Now
                    };

                    connection.InsertOrReplace(cache);
                }
            }
            catch (SQLite.SQLiteException ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
