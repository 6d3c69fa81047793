/*
 * Defines the inbox status row for each message, keyed by inbox_id and tagged with the PaxId that
 * was current when it was saved.
 */
using SQLite;

namespace TalroNor.SQLite.Tables
{
    public class PushwooshInbox
    {
        [PrimaryKey]
        public string inbox_id { get; set; }

        public int status { get; set; }

        public string paxID { get; set; }
    }
}
