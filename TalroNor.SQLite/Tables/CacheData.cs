/*
 * Holds one cached string per CacheID, with its lifetime in minutes and the time it was written.
 */
using System;
using SQLite;

namespace TalroNor.SQLite.Tables
{
    public class CacheData
    {
        [PrimaryKey]
        public string CacheID { get; set; }

        public string CacheValue { get; set; }

        public double CacheDuration { get; set; }

        public DateTime Expiration { get; set; }
    }
}
