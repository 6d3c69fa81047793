/*
 * Holds one page of promotion tiles: paging counters and flags, the sort order as OrderBy entries,
 * and the tiles as Item objects. Item mirrors ProgramResourceDescriptorMetaDataDTOResponse member
 * for member.
 */
using System;
using System.Collections.Generic;

namespace ZalteRio.Models.EarnPoints
{
    public class PromotionTileListDTOResponse
    {
        /// <summary>
        /// pageNum, pageSize, totalPages, firstPage and lastPage are independent values. Nothing
        /// here derives lastPage from pageNum and totalPages or keeps them consistent.
        /// </summary>
        public int pageNum { get; set; }
        public int pageSize { get; set; }
        public int totalPages { get; set; }
        public bool firstPage { get; set; }
        public bool lastPage { get; set; }
        public int totalItems { get; set; }
        /// <summary>
        /// itemCount and totalItems are stored numbers. Neither is computed from items.Count.
        /// </summary>
        public int itemCount { get; set; }
        public List<OrderBy> orderBys { get; set; }
        public List<Item> items { get; set; }
    }

    /// <summary>
    /// One sort key: the property name and whether it sorts ascending. Entries keep the order in
    /// which they were added to orderBys.
    /// </summary>
    public class OrderBy
    {
        public string property { get; set; }
        public bool ascending { get; set; }
    }

    /// <summary>
    /// Same 26 members as ProgramResourceDescriptorMetaDataDTOResponse, including the DateTime
    /// dates and the object-typed metric, role and location fields.
    /// </summary>
    public class Item
    {
        public object businessName { get; set; }
        public int promoId { get; set; }
        public string programCode { get; set; }
        public string promoName { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public object siteUrl { get; set; }
        public string tileTitle { get; set; }
        public object tileMetricOne { get; set; }
        public object tileMetricTwo { get; set; }
        public object tileMetricOneDescription { get; set; }
        public object tileMetricTwoDescription { get; set; }
        public string tileForegroundPath { get; set; }
        public object tileForegroundFilename { get; set; }
        public string tileBackgroundPath { get; set; }
        public string tileBackgroundFilename { get; set; }
        public string promotionTypeCode { get; set; }
        public string statusTypeCode { get; set; }
        public bool gameBased { get; set; }
        public List<object> displayValues { get; set; }
        public object roleCode { get; set; }
        public object roleDesc { get; set; }
        public object location { get; set; }
        public object locationName { get; set; }
        public object locationPaxGroupId { get; set; }
        public object paxGroupId { get; set; }
    }
}
