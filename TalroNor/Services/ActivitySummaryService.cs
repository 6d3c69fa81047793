/*
 * Turns rewards activity data fetched through IMyRewards into flat ActivityDetail rows for
 * display. serviceCallAsync uses a category name to choose which IMyRewards call to make with a
 * details link. ProcessResponse uses the same category names to decide what runtime type the
 * dynamic data is cast to, and how each item becomes text fields and visibility flags. The private
 * Set helpers build texts, tooltip flags and sub-category names for one treatment line item. The
 * service keeps no state besides the injected IMyRewards.
 */
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using TalroNor.CORE.Models.MyRewards.ActivitySummary;
using TalroNor.Interfaces;
using TalroNor.Models;
using TalroNor.Resources;
using ZalteRio.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace TalroNor.Services
{
    public class ActivitySummaryService : IActivitySummaryService
    {
        private readonly IMyRewards _myRewards;
        public ActivitySummaryService(IMyRewards myRewards)
        {
            _myRewards = myRewards;
        }
        /// <summary>
        /// Processes the response gathering the data necessary to return a list<ActivityDetail> that will be displayed in it's corresponding list by category type
        /// </summary>
        /// <param name="data">The data received from the JSON</param>
        /// <param name="categoryType">The category type to use to determine what response is cast</param>
        /// <param name="activityDate">The date for the received actvity</param>
        /// <returns>A list of ActivityDetails</returns>
        public List<ActivityDetail> ProcessResponse(dynamic data, string categoryType, string activityDate)
        {
            // Rows collect in source order; an unknown category type falls through to default and
            // returns this list empty, not null.
            var activityDetails = new List<ActivityDetail>();
            // Any failure, such as a cast to the wrong type or a null categoryType, leaves through
            // the rethrow with its stack trace intact.
            try
            {
                // The name is upper-cased with the invariant culture first, so "Treatment" and
                // "TREATMENT" reach the same case; a null categoryType throws
                // NullReferenceException.
                switch (categoryType.ToUpperInvariant())
                {
                    case "POINTS REDEEMED":
                        // data must be a List<RedeemedPointResponse> at run time; otherwise the
                        // explicit cast throws InvalidCastException.
                        foreach (var item in (List<RedeemedPointResponse>)data)
                        {
                            // With amount 25, name Card and purchasePrice 500 this gives
                            // Description "$25 Card" and PointsOrAmount "500 Points Redeemed";
                            // ExpirationDate stays null for redeemed points.
                            var activity = new ActivityDetail()
                            {
                                Code = $"Code: {item.code}",
                                Date = activityDate,
                                Description = $"${item.amount} {item.name}",
                                PointsOrAmount = $"{item.purchasePrice} Points Redeemed",
                                CategoryName = categoryType
                            };
                            // Code always holds at least the "Code: " prefix and Description
                            // always starts with "$", so both flags are always true for redeemed
                            // points.
                            activity.IsExpirationAndRedeemVisible = !string.IsNullOrEmpty(activity.ExpirationDate) || !string.IsNullOrEmpty(activity.Code);
                            activity.IsPointsAndDescriptionVisible = !string.IsNullOrEmpty(activity.Description);

                            // Redeemed rows are de-duplicated by their Code text: the first item
                            // with a given code is kept and later ones are dropped, using a linear
                            // scan per item.
                            if (!activityDetails.Any(i => i.Code == activity.Code))
                            {
                                activityDetails.Add(activity);
                            }
                        }
                        break;
                    case "BONUS POINTS EARNED":
                        foreach (var item in (List<BonusPointResponse>)data)
                        {
                            // expirationDate must be a yyyy-MM-dd string of at least ten
                            // characters: Substring(0, 4) takes the year and Substring(5, 5) takes
                            // MM-dd, whose dash becomes a slash, giving MM/dd/yyyy. A shorter
                            // string throws ArgumentOutOfRangeException, which is rethrown.
                            var year = item.expirationDate.Substring(0, 4);
                            var day = item.expirationDate.Substring(5, 5).Replace("-", "/");
                            var expirationDate = $"{day}/{year}";
                            var activity = new ActivityDetail()
                            {
                                Date = activityDate,
                                Description = $"{item.description}",
                                ExpirationDate = $"Expires {expirationDate}",
                                PointsOrAmount = $"{item.amount} Points Earned",
                                CategoryName = categoryType
                            };
                            // ExpirationDate is always set to an "Expires ..." text here, so the
                            // first flag is always true; the second is false only when
                            // item.description is null or empty, since interpolating null yields
                            // an empty string.
                            activity.IsExpirationAndRedeemVisible = !string.IsNullOrEmpty(activity.ExpirationDate) || !string.IsNullOrEmpty(activity.Code);
                            activity.IsPointsAndDescriptionVisible = !string.IsNullOrEmpty(activity.Description);
                            // Unlike redeemed points, bonus rows are added without de-duplication.
                            activityDetails.Add(activity);
                        }
                        break;

                    case "TREATMENT":
                        // For treatments data is one TreatmentActivityResponse, not a list. It
                        // yields rows from three collections in turn (line items, then promotion
                        // awards, then redeemed certificates), all tagged with the same hcpName.
                        var treatmentObject = (TreatmentActivityResponse)data;
                        foreach (var item in treatmentObject.treatmentLineItems)
                        {
                            // Code is empty, so only the expiry text can set
                            // IsExpirationAndRedeemVisible; SetExpirationDate never returns an
                            // empty string, so that flag ends up true.
                            var activity = new ActivityDetail()
                            {
                                PracticeName = treatmentObject.hcpName,
                                Code = string.Empty,
                                Date = activityDate,
                                Description = SetTreatmentDescription(item),
                                ExpirationDate = SetExpirationDate(item),
                                PointsOrAmount = SetTreatmentPointsOrAmount(item),
                                CategoryName = categoryType,
                                IsPointsTooltipVisible = SetPointsTooltipVisibility(item, false),
                                IsPartnerPointsTooltipVisible = SetPointsTooltipVisibility(item, true),
                                SubCategoryName = SetTreatmentLineSubCategory(item)
                            };
                            activity.IsExpirationAndRedeemVisible = !string.IsNullOrEmpty(activity.ExpirationDate) || !string.IsNullOrEmpty(activity.Code);
                            activity.IsPointsAndDescriptionVisible = !string.IsNullOrEmpty(activity.Description);
                            activityDetails.Add(activity);
                        }

                        // Promotion rows always get the sub-category "Promotions", whatever the
                        // product data in the line items says.
                        foreach (var item in treatmentObject.promotionAwards)
                        {
                            // The result of TryParseExact is not checked: if the text is not
                            // exactly yyyy-MM-dd, the out value is DateTime.MinValue and the row
                            // still shows an expiry formatted from it.
                            DateTime.TryParseExact(item.award.expirationDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expirationDate);
                            // Code is empty when the award has no code. A CERTIFICATE award shows
                            // as dollars and any other awardType as points, so amount 10 gives
                            // "$10 Certificate Earned" or "Points earned: 10".
                            var activity = new ActivityDetail()
                            {
                                PracticeName = treatmentObject.hcpName,
                                Code = !string.IsNullOrEmpty(item.award.code) ? $"Code: {item.award.code}" : string.Empty,
                                Date = activityDate,
                                Description = item.promotion.name,
                                ExpirationDate = $"Expires: {expirationDate:MM/dd/yyyy}",
                                PointsOrAmount = item.awardType == "CERTIFICATE" ? $"${item.award.amount} Certificate Earned" : $"Points earned: {item.award.amount}",
                                CategoryName = categoryType,
                                SubCategoryName = "Promotions"
                            };
                            activity.IsExpirationAndRedeemVisible = !string.IsNullOrEmpty(activity.ExpirationDate) || !string.IsNullOrEmpty(activity.Code);
                            activity.IsPointsAndDescriptionVisible = !string.IsNullOrEmpty(activity.Description);
                            activityDetails.Add(activity);
                        }

                        // Redeemed certificates show the amount in dollars and have no expiry, so
                        // the non-empty Code alone makes IsExpirationAndRedeemVisible true.
                        foreach (var item in treatmentObject.redeemedCertificates)
                        {
                            var activity = new ActivityDetail()
                            {
                                PracticeName = treatmentObject.hcpName,
                                Code = $"Code: {item.code}",
                                Date = activityDate,
                                Description = $"{item.name} Applied",
                                PointsOrAmount = $"${item.amount}",
                                CategoryName = categoryType,
                                SubCategoryName = "Redeemed Certificates"
                            };
                            activity.IsExpirationAndRedeemVisible = !string.IsNullOrEmpty(activity.ExpirationDate) || !string.IsNullOrEmpty(activity.Code);
                            activity.IsPointsAndDescriptionVisible = !string.IsNullOrEmpty(activity.Description);
                            activityDetails.Add(activity);
                        }
                        break;
                    // Both certificate category names share this handling and the same response
                    // type.
                    case "PURCHASED CERTIFICATES":
                    case "ASPIRE GIFT CERTIFICATES":
                        foreach (var item in (List<PurchasedCertificatesResponse>)data)
                        {
                            // An unparsable ExpirationDate falls back to DateTime.MinValue in the
                            // text, as with promotions.
                            DateTime.TryParseExact(item.ExpirationDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expirationDate);

                            // Status REFUND or CHARGEBACK replaces the expiry with "Refunded" and
                            // prefixes the code with "VOID - ". Any other status, null included,
                            // shows "Expires MM/dd/yyyy" and "Code: ...". The status comparison is
                            // case-sensitive.
                            var activity = new ActivityDetail()
                            {
                                Date = activityDate,
                                Description = item.Name,
                                ExpirationDate = item.Status == "REFUND" || item.Status == "CHARGEBACK"
                                               ? "Refunded"
                                               : $"Expires {expirationDate:MM/dd/yyyy}",
                                PointsOrAmount = $"${item.Amount}",
                                Code = item.Status == "REFUND" || item.Status == "CHARGEBACK"
                                       ? $"VOID - {item.Code}"
                                       : $"Code: {item.Code}",
                                CategoryName = categoryType
                            };
                            activity.IsExpirationAndRedeemVisible = !string.IsNullOrEmpty(activity.ExpirationDate) || !string.IsNullOrEmpty(activity.Code);
                            activity.IsPointsAndDescriptionVisible = !string.IsNullOrEmpty(activity.Description);
                            activityDetails.Add(activity);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return activityDetails;
        }
        /// <summary>
        /// GServce call actions based on the category link
        /// </summary>
        /// <param name="detailsLink">detailsLink is obtained from the Patient Portal response, it's dinamically generated</param>
        /// <param name="categoryLink"></param>
        /// <returns></returns>
        public async Task<dynamic> serviceCallAsync(string detailsLink, string categoryLink)
        {
            try
            {
                // categoryLink is matched exactly and case-sensitively, unlike ProcessResponse,
                // which upper-cases first, so callers must pass the upper-case names. An unmatched
                // name returns null without calling IMyRewards.
                switch (categoryLink)
                {
                    case "POINTS REDEEMED":
                        // Each branch awaits the IMyRewards call for the details link and returns
                        // its result as dynamic, for ProcessResponse to cast under the same
                        // category; exceptions are rethrown to the caller.
                        return await _myRewards.RedeemedPointActivity(detailsLink);
                    case "BONUS POINTS EARNED":
                        return await _myRewards.BonusPointActivity(detailsLink);
                    case "TREATMENT":
                        return await _myRewards.TreatmentActivity(detailsLink);
                    case "PURCHASED CERTIFICATES":
                    // Both certificate names fetch through PurchasedCertificatesActivity.
                    case "ASPIRE GIFT CERTIFICATES":
                        return await _myRewards.PurchasedCertificatesActivity(detailsLink);
                    default:
                        return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return null;
        }
        /// <summary>
        /// Builds the expiry text for a treatment line item. award.expirationDate needs the same
        /// yyyy-MM-dd form of at least ten characters as the bonus case, and it is split even when
        /// not shown. ALASTIN and MENTOR brands also report points: zero or less gives "Total After
        /// Purchase", the platform newline and "0 Points Earned"; a positive amount such as 40
        /// gives "Total After Purchase 40 Points Earned (Expires MM/dd/yyyy)". Other brands get
        /// "Expires MM/dd/yyyy".
        /// </summary>
        private string SetExpirationDate(TreatmentLineItem item)
        {
            var year = item.award.expirationDate.Substring(0, 4);
            var day = item.award.expirationDate.Substring(5, 5).Replace("-", "/");
            var expirationDate = $"{day}/{year}";
            var expiration = string.Empty;
            if (item.product.brand == "ALASTIN" || item.product.brand == "MENTOR")
            {
                if (item.award.amount <= 0)
                {
                    expiration = "Total After Purchase" + Environment.NewLine + "0 Points Earned";
                }
                else
                {
                    expiration = $"Total After Purchase {item.award.amount} Points Earned (Expires {expirationDate})";
                }
            }
            else
            {
                expiration = $"Expires {expirationDate}";
            }
            return expiration;
        }
        /// <summary>
        /// True only when the award amount is zero and the category matches the requested kind:
        /// PARTNER when isPartner is true, any other category (null included) when false. For one
        /// item at most one of the two tooltip flags is set, and neither is set when points were
        /// earned.
        /// </summary>
        private bool SetPointsTooltipVisibility(TreatmentLineItem item, bool isPartner)
        {
            var isPartnerCategory = item.product.category == "PARTNER";
            return isPartner ? isPartnerCategory && item.award.amount == 0 : item.award.amount == 0 && !isPartnerCategory; ;
        }
        /// <summary>
        /// A nonzero amount, negative included, prints as "N Points Earned"; zero uses the
        /// ZeroPointsEarned resource text.
        /// </summary>
        private string SetTreatmentPointsOrAmount(TreatmentLineItem item)
        {
            var isPartner = item.product.category == "PARTNER";
            return item.award.amount != 0 ? $"{item.award.amount} Points Earned" : TextResources.ZeroPointsEarned;
        }
        /// <summary>
        /// A positive quantity appends " - QTY n" to the product name, plus the injector's first
        /// and last name when an injector is present. For product Kit, quantity 2 and no injector,
        /// the result is "Kit - QTY 2"; zero or negative quantity returns only the product name.
        /// </summary>
        private string SetTreatmentDescription(TreatmentLineItem item)
        {
            if (item.quantity > 0)
            {
                //In Cosmetic Practices(having treatment injector), we need to add the Injecctor First and Last name to the description
                return item?.injector != null
                  ? string.Format($"{item.product.name} - QTY {item.quantity} ") + "- Treatment Injector: " + item.injector?.firstName + " " + item.injector?.lastName
                  : string.Format($"{item.product.name} - QTY {item.quantity}");
            }
            return item.product.name;
        }
        /// <summary>
        /// Checks the response to add the subcategory name corresponding to it's content
        /// </summary>
        /// <param name="treatment">Treatment activity retrieved in the response</param>
        /// <returns>Returns the corresponding subcategory name to a treatment that will be added in it's coresponding list</returns>
        private string SetTreatmentLineSubCategory(TreatmentActivityResponse treatment)
        {
            // Picks one sub-category for a whole treatment. Any promotion award wins, then any
            // redeemed certificate, then the first line item with a non-empty product category,
            // mapped by brand and category as in the per-item overload. With none of these it
            // returns an empty string.
            var subCategoryName = string.Empty;
            //Validation to support a treatment activity that contains a promotion
            if (treatment.promotionAwards.Count() > 0)
            {
                subCategoryName = "Promotions";
                return subCategoryName;
            }
            if (treatment.redeemedCertificates.Count() > 0)
            {
                subCategoryName = "Redeemed Certificates";
                return subCategoryName;
            }
            var partnerCategory = treatment.treatmentLineItems.FirstOrDefault((item) => !string.IsNullOrEmpty(item.product.category));
            if (!string.IsNullOrEmpty(partnerCategory?.product.category))
            {
                if (partnerCategory?.product.brand == "MENTOR") subCategoryName = "Partner Activity - Mentor";
                else if (partnerCategory?.product.brand == "ALASTIN") subCategoryName = "Partner Activity - Alastin";
                else subCategoryName = partnerCategory?.product.category == "PARTNER" ? "Partner Activity" : "Fenvenor Treatment";
            }
            return subCategoryName;
        }

        /// <summary>
        /// Maps one line item to its sub-category. A null or empty product category gives an empty
        /// string, which DetailsData.HasSubCategoryName reads as no sub-category. Otherwise brand
        /// MENTOR or ALASTIN picks its own partner name before the category is checked; category
        /// PARTNER gives "Partner Activity" and any other category "Fenvenor Treatment".
        /// </summary>
        private string SetTreatmentLineSubCategory(TreatmentLineItem item)
        {
            var subCategoryName = string.Empty;
            var partnerCategory = item.product.category;
            if (!string.IsNullOrEmpty(partnerCategory) && item != null)
            {
                if (item.product.brand == "MENTOR") subCategoryName = "Partner Activity - Mentor";
                else if (item.product.brand == "ALASTIN") subCategoryName = "Partner Activity - Alastin";
                else subCategoryName = item.product.category == "PARTNER" ? "Partner Activity" : "Fenvenor Treatment";
            }
            return subCategoryName;
        }
    }
}
