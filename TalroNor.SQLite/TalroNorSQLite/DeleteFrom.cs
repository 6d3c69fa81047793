/*
 * Removes rows from the local database through static methods that each open their own connection
 * to Utils.DatabasePath. The synchronous methods check Utils.TableExists first, so calling them
 * before a table was ever created does nothing, and their using blocks dispose the connection when
 * done. Every method catches any exception and discards it, so a failed delete returns normally
 * and the caller gets no signal.
 */
using TalroNor.SQLite.Tables;
using System;
using System.Threading.Tasks;
using Tables = TalroNor.SQLite.Tables;

namespace TalroNorSQLite
{
    public static class DeleteFrom
    {
        public static void DeleteAllKeys()
        {
            try
            {
                // Every connection in these classes passes storeDateTimeAsTicks as true. DateTime
                // columns such as CacheData.Expiration are therefore stored as ticks, and a
                // connection opened with a different setting would read them differently.
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath, storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<ValidationKeys>(connection))
                    {
                        connection.DeleteAll<ValidationKeys>();
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }
        }

        public static void DeleteAllCerts()
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<PurchaseCertCart>(connection))
                    {
                        connection.DeleteAll<PurchaseCertCart>();
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }
        }

        /// <summary>
        /// Applies the same ValidateHCPKey rewrite as Insert.SaveKey and SelectFrom.GetKey, so a
        /// per-user key is deleted under its suffixed form. There is no table-existence check here,
        /// so a missing table ends in the catch.
        /// </summary>
        public async static Task DeleteKey(string key)
        {
            try
            {
                key = TalroNor.SQLite.Utils.ValidateHCPKey(key);

                SQLite.SQLiteAsyncConnection asyncConnection = new SQLite.SQLiteAsyncConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                                storeDateTimeAsTicks: true);
                await asyncConnection.DeleteAsync<ValidationKeys>(key);
            }
            catch (Exception e)
            { }
        }



        /// <summary>
        /// Empties the whole table. Insert.SaveFavoriteHCP calls this before writing, which keeps a
        /// single favorite row.
        /// </summary>
        public static void DeleteFavoriteHCP()
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<Tables.FavoriteHCP>(connection))
                    {
                        connection.DeleteAll<Tables.FavoriteHCP>();
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }
        }

        /// <summary>
        /// Deletes every cart row whose Amount equals item.Amount, regardless of CertID; for
        /// example, two rows priced 25.0 are both removed. A null item throws inside the try and is
        /// swallowed. The table name comes from nameof, which matches the class name used as the
        /// table name.
        /// </summary>
        public static void DeleteCertItem(PurchaseCertCart item)
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<PurchaseCertCart>(connection))
                    {
                        string sql = string.Format("DELETE FROM {0} where Amount = ?;", nameof(PurchaseCertCart));
                        connection.Execute(sql, item.Amount);
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }
        }

        public static void DeletePushwooshMessageKey(string key)
        {
            try
            {
                using (SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(TalroNor.SQLite.Utils.DatabasePath,
                                                                                        storeDateTimeAsTicks: true))
                {
                    if (TalroNor.SQLite.Utils.TableExists<Tables.PushwooshInbox>(connection))
                    {
                        // Deletes by primary key, so key must be the exact inbox_id; no PaxId
                        // suffix is added here.
                        connection.Delete<Tables.PushwooshInbox>(key);
                    }
                }
            }
            catch (Exception e)
            {
                ;
            }
        }

    }
}
