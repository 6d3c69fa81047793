/*
 * Maps a page of points activity: the item list plus start/end indexes and paging counters. Item
 * here is declared at namespace level, so inside ZalteRio.Models.MyRewards an unqualified Item
 * means this type, while certificates use CertificatesResponse.Item.
 */
using System;
using System.Collections.Generic;

namespace ZalteRio.Models.MyRewards
{
    public class PointsActivityResponse
    {
        public List<Item> items { get; set; }
        public int startIndex { get; set; }
        public int endIndex { get; set; }
        public int pageNum { get; set; }
        public int pageSize { get; set; }
        public int itemCount { get; set; }
    }

    /// <summary>
    /// Namespace-level Item in ZalteRio.Models.MyRewards, separate from CertificatesResponse.Item.
    /// </summary>
    public class Item
    {
        public object id { get; set; }
        /// <summary>
        /// earnedDate and dateExpiring are non-nullable DateTime, so the JSON must carry a
        /// parseable date for each of them; a null value cannot be stored.
        /// </summary>
        public DateTime earnedDate { get; set; }
        public string activity { get; set; }
        public double balance { get; set; }
        public DateTime dateExpiring { get; set; }
        public string statusPoints { get; set; }
        public string enteredBy { get; set; }
        public string location { get; set; }
        public string promotion { get; set; }
        public string certificate { get; set; }
    }
}
