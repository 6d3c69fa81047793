/*
 * Response shapes for offers. The FAQ, overview and rules types are path and value records with a
 * status, a comment, a date range and creator and updater ids. OffersList holds one entry of an
 * offer list, and OfferDetails wraps the website page together with its PageAttribute entries.
 */
using System;
using System.Collections.Generic;

namespace TalroNor.CORE.Models.EarnPoints
{

    public class OfferFaqDTOResponse
    {
        /// <summary>
        /// Every field is object, so any JSON type, including null, is accepted.
        /// </summary>
        public object contentManagedId { get; set; }
        public object path { get; set; }
        public object value { get; set; }
        public object updateStatusTypeCode { get; set; }
        public object updateComment { get; set; }
        public object fromDate { get; set; }
        public object thruDate { get; set; }
        public object createId { get; set; }
        public object updateId { get; set; }
    }
    public class OfferOverviewDTOResponse
    {
        public int contentManagedId { get; set; }
        public string path { get; set; }
        public string value { get; set; }
        public object updateStatusTypeCode { get; set; }
        public object updateComment { get; set; }
        /// <summary>
        /// fromDate is a non-nullable DateTime, so a JSON null here fails deserialization, while
        /// thruDate, typed as object, takes null.
        /// </summary>
        public DateTime fromDate { get; set; }
        public object thruDate { get; set; }
        public string createId { get; set; }
        public string updateId { get; set; }
    }

    /// <summary>
    /// Same shape as OfferOverviewDTOResponse.
    /// </summary>
    public class OfferRulesDTOResponse
    {
        public int contentManagedId { get; set; }
        public string path { get; set; }
        public string value { get; set; }
        public object updateStatusTypeCode { get; set; }
        public object updateComment { get; set; }
        public DateTime fromDate { get; set; }
        public object thruDate { get; set; }
        public string createId { get; set; }
        public string updateId { get; set; }
    }

    public class OffersList
    {
        public int promoId { get; set; }
        public string tileTitle { get; set; }
        public string promoName { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public string tileBackgroundFilename { get; set; }
        /// <summary>
        /// promoDate is a string kept apart from the DateTime startDate and endDate.
        /// </summary>
        public string promoDate { get; set; }
    }


    public class OfferDetails
    {
        public OfferWebsiteDTOResponse OfferWebsite { get; set; }
    }

    public class OfferWebsiteDTOResponse
    {
        public int promoId { get; set; }
        public int programActivityId { get; set; }
        public string pageName { get; set; }
        public object pageDescription { get; set; }
        public DateTime fromDate { get; set; }
        public object thruDate { get; set; }
        public string statusTypeCode { get; set; }
        public object pagePath { get; set; }
        /// <summary>
        /// Stays null when the key is missing.
        /// </summary>
        public List<PageAttribute> pageAttributes { get; set; }
    }

    public class PageAttribute
    {
        public int id { get; set; }
        public int ownerId { get; set; }
        public object type { get; set; }
        public string name { get; set; }
        /// <summary>
        /// data is a string, while type and date are untyped.
        /// </summary>
        public string data { get; set; }
        public object date { get; set; }
    }



}
