/*
 * Defines a key/value row keyed by KeyID, which may carry a PaxId suffix.
 */
using SQLite;

namespace TalroNor.SQLite.Tables
{
    public class ValidationKeys
    {
        [PrimaryKey]
        public string KeyID { get; set; }

        public string KeyValue { get; set; }
    }
}
