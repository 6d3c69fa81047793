/*
 * Models activity-summary data: a paged list of dated header entries, plus detail shapes for bonus
 * points, redeemed points and treatment activity. A treatment nests its recorder, its line items
 * (with product type and award), its promotion awards and its redeemed certificates. No mapping
 * attributes are used, so binding depends on the property names themselves. Fields typed object
 * accept any value, null included, without conversion.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace TalroNor.CORE.Models.MyRewards.Activity_Summary
{
    /// <summary>
    /// The paging counters sit beside Items and none is computed here, so they hold only what was
    /// received.
    /// </summary>
    public class ActivityHeadersResponse
    {
        public int PageNum { get; set; }
        public int PageSize { get; set; }
        public int TotalPages { get; set; }
        public bool FirstPage { get; set; }
        public bool LastPage { get; set; }
        public int TotalItems { get; set; }
        public int ItemCount { get; set; }
        public List<object> OrderBys { get; set; }
        public List<HeaderItem> Items { get; set; }
    }
    /// <summary>
    /// Date stays a string, so sorting or formatting by date needs parsing by the caller.
    /// </summary>
    public class HeaderItem
    {
        public string Date { get; set; }
        public string Type { get; set; }
        public List<Link> Links { get; set; }
    }

    /// <summary>
    /// A bonus entry: amount is a whole number and expirationDate stays text.
    /// </summary>
    public class BonusPointResponse
    {
        public string description { get; set; }
        public int amount { get; set; }
        public string expirationDate { get; set; }
    }

    /// <summary>
    /// redemptionDate and redemptionTreatmentId are object-typed here, so a null value is held
    /// without error.
    /// </summary>
    public class RedeemedPointResponse
    {
        public int id { get; set; }
        public int issuedToPaxId { get; set; }
        public string code { get; set; }
        public int categoryId { get; set; }
        public string description { get; set; }
        public string issuedDate { get; set; }
        public string activationDate { get; set; }
        public string expirationDate { get; set; }
        public object redemptionDate { get; set; }
        public object redemptionTreatmentId { get; set; }
        public double amount { get; set; }
        public string status { get; set; }
        public bool multipleVariantsExist { get; set; }
        public string name { get; set; }
        public int purchasePrice { get; set; }
        public bool transferable { get; set; }
    }

    /// <summary>
    /// The lists are not initialized, so each one stays null when its key is absent.
    /// </summary>
    public class TreatmentActivityResponse
    {
        public int id { get; set; }
        public string hcpName { get; set; }
        public Recorder recorder { get; set; }
        public List<TreatmentLineItem> treatmentLineItems { get; set; }
        public List<PromotionAward> promotionAwards { get; set; }
        public List<RedeemedCertificate> redeemedCertificates { get; set; }
    }

    public class Recorder
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
    }

    /// <summary>
    /// bundleProductId is an int?, so null and 0 remain distinct.
    /// </summary>
    public class TreatmentLineItem
    {
        public ProductType productType { get; set; }
        public Product product { get; set; }
        public int quantity { get; set; }
        public Award award { get; set; }
        public Injector injector { get; set; }
        public int? bundleProductId { get; set; }
    }

    /// <summary>
    /// Several identifiers and codes are object-typed, so their values are kept without conversion.
    /// </summary>
    public class ProductType
    {
        public object productTypeId { get; set; }
        public string productTypeCode { get; set; }
        public string productTypeName { get; set; }
        public string productTypeDesc { get; set; }
        public object displaySequence { get; set; }
        public object displayStatusTypeCode { get; set; }
        public string brand { get; set; }
        public bool isSegmented { get; set; }
        public int brandDailyCapAmount { get; set; }
        public object payoutType { get; set; }
        public object tierListing { get; set; }
        public bool isPartner { get; set; }
        public bool canDeleteProductTypeOnEdit { get; set; }
    }

    /// <summary>
    /// Used by both TreatmentLineItem and PromotionAward. Every value field except the float amount
    /// is nullable, so a partial award with null ids, flags or category can be read.
    /// </summary>
    public class Award
    {
        public float amount { get; set; }
        public string expirationDate { get; set; }
        public int? id { get; set; }
        public int? issuedToPaxId { get; set; }
        public object originalOwner { get; set; }
        public string code { get; set; }
        public int? categoryId { get; set; }
        public string description { get; set; }
        public string issuedDate { get; set; }
        public string activationDate { get; set; }
        public object redemptionDate { get; set; }
        public object redemptionTreatmentId { get; set; }
        public string status { get; set; }
        public bool? multipleVariantsExist { get; set; }
        public string name { get; set; }
        public object purchasePrice { get; set; }
        public object hcpCertificateRedeemed { get; set; }
        public object certificateCategoryType { get; set; }
        public bool? transferable { get; set; }
    }

    /// <summary>
    /// Has the same fields as RedeemedPointResponse, with three differences. redemptionDate is a
    /// string, redemptionTreatmentId is a non-nullable int that stays 0 when unset, and
    /// purchasePrice is object instead of int.
    /// </summary>
    public class RedeemedCertificate
    {
        public int id { get; set; }
        public int issuedToPaxId { get; set; }
        public string code { get; set; }
        public int categoryId { get; set; }
        public string description { get; set; }
        public string issuedDate { get; set; }
        public string activationDate { get; set; }
        public string expirationDate { get; set; }
        public string redemptionDate { get; set; }
        public int redemptionTreatmentId { get; set; }
        public double amount { get; set; }
        public string status { get; set; }
        public bool multipleVariantsExist { get; set; }
        public string name { get; set; }
        public object purchasePrice { get; set; }
        public bool transferable { get; set; }
    }
    /// <summary>
    /// Links a Promotion to an Award, with a free-text awardType.
    /// </summary>
    public class PromotionAward
    {
        public Promotion promotion { get; set; }
        public Award award { get; set; }
        public string awardType { get; set; }
    }

    public class Promotion
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
