/*
 * Describes a purchasable certificate category with its validity window, purchase amount and
 * variants. Each Variant pairs an amount with RedemptionCriteria.
 */
using System;
using System.Collections.Generic;
namespace TalroNor.CORE.Models.PurchaseCerts
{
    public class AvailableCertificatesAmounts
    {
        public int id { get; set; }
        public int certificateCategoryId { get; set; }
        public string certificateCategoryCode { get; set; }
        public string certificateCategoryName { get; set; }
        public string certificateCategoryDesc { get; set; }
        /// <summary>
        /// startDate and endDate are non-nullable DateTime values, so an unset date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public bool nullifyAwards { get; set; }
        /// <summary>
        /// totalUseable and quantityInOneTreatment are object-typed and hold any value unconverted.
        /// </summary>
        public object totalUseable { get; set; }
        public bool transferable { get; set; }
        public object quantityInOneTreatment { get; set; }
        public int defaultExpirationLengthDays { get; set; }
        public List<int> associatedCategoryCodeIds { get; set; }
        public List<Variant> variants { get; set; }
        public string displayStatusTypeCode { get; set; }
        public double purchaseAmount { get; set; }
        public string certificateCategoryType { get; set; }
    }
}
