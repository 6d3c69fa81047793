/*
 * Maps one page of a participant's certificates: paging counters and first/last flags, the sort
 * keys that were applied, and the item list. The OrderBy and Item classes are nested, so their
 * names are scoped to this response and do not clash with the namespace-level Item used for points
 * activity.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.MyRewards
{
    public class CertificatesResponse
    {
        public int pageNum { get; set; }
        public int pageSize { get; set; }
        public int totalPages { get; set; }
        public bool firstPage { get; set; }
        public bool lastPage { get; set; }
        public int totalItems { get; set; }
        public int itemCount { get; set; }
        /// <summary>
        /// Each entry names one property and one direction that the page was sorted by.
        /// </summary>
        public List<OrderBy> orderBys { get; set; }
        public List<Item> items { get; set; }

        public class OrderBy
        {
            public string property { get; set; }
            public bool ascending { get; set; }
        }

        /// <summary>
        /// One certificate. Its dates arrive as strings and are not parsed here. Fields typed
        /// object take whatever JSON value is sent, null included, so callers must convert them
        /// before use.
        /// </summary>
        public class Item
        {
            public int id { get; set; }
            public int issuedToPaxId { get; set; }
            public object originalOwner { get; set; }
            public string code { get; set; }
            public int categoryId { get; set; }
            public string categoryCode { get; set; }
            public string description { get; set; }
            public string issuedDate { get; set; }
            public string activationDate { get; set; }
            public string expirationDate { get; set; }
            public object redemptionDate { get; set; }
            public object redemptionTreatmentId { get; set; }
            public object amount { get; set; }
            public string status { get; set; }
            public bool multipleVariantsExist { get; set; }
            public bool uniqueVariantsExist { get; set; }
            public string name { get; set; }
            public object purchasePrice { get; set; }
            public bool transferable { get; set; }
            public string certificateCategoryType { get; set; }
        }
    }
}
