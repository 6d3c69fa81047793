/*
 * Holds shared database settings: the file path, the current PaxId, a table-existence check, and
 * the rewrite that makes listed keys per user.
 */
using static TalroNor.SQLite.DatabaseKeys;
using SQLite;
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;

namespace TalroNor.SQLite
{
    public static class Utils
    {
        public const string databaseName = "fenvenor.db3";

        private const string tableExistsQuery = "SELECT name FROM sqlite_master WHERE type='table' AND name=?";

        private static string _paxId;
        /// <summary>
        /// Read from SecureStorage once and cached. .Result blocks the calling thread until the
        /// read finishes, and a null result is not cached, so the next access reads again.
        /// </summary>
        public static string PaxId
        {
            get
            {
                if (_paxId == null)
                {
                    _paxId = SecureStorage.GetAsync("paxId").Result;
                }

                return _paxId;
            }
        }

        private static string _databasePath;
        public static string DatabasePath 
        {
            get 
            {
                if (String.IsNullOrWhiteSpace(_databasePath))
                {
                    _databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                                                 databaseName);
                }

                return _databasePath;
            }
        }

        /// <summary>
        /// Looks up sqlite_master by the class name, which is the table name for these table
        /// classes because none of them sets another name.
        /// </summary>
        public static bool TableExists<T>(SQLiteConnection connection)
        {
            return connection.CreateCommand(tableExistsQuery, typeof(T).Name).ExecuteScalar<string>() != null;
        }

        /// <summary>
        /// A key listed by HCP.GetKeys gets PaxId appended, so K with PaxId P becomes KP; any other
        /// key is returned unchanged.
        /// </summary>
        public static string ValidateHCPKey(string key)
        {
            string result = key;
            if (HCP.GetKeys().Contains(key))
            {
                result = key + PaxId;
            }
            
            return result;
        }
    }
}
