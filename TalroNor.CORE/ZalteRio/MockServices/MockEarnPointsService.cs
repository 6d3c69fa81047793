/*
 * Stands in for IEarnPoints with canned data. Each method waits Numbers.MockTime, then uses
 * Newtonsoft.Json to deserialize a fixed JSON string into the response type the interface
 * declares. No argument is read, so every call returns the same payload. The methods share no
 * state and need no call order, and each call builds a fresh object graph. The list, tab and
 * content payloads line up by promoId 12 and its paths, so a caller can go from the offer list to
 * that offer's tabs and then to its content.
 */
using TalroNor.CORE.Models.EarnPoints;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.EarnPoints;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalteRio.MockServices
{
    public class MockEarnPointsService : IEarnPoints
    {
        /// <summary>
        /// Returns one fixed page no matter what page and size ask for: pageNum 1, pageSize 10,
        /// totalPages 1, totalItems 3, with firstPage and lastPage both true, so paging that stops
        /// on lastPage makes a single request. The three items have promoId 12, 26 and 40, and all
        /// are ACTIVE. The status argument does not filter them.
        /// </summary>
        public async Task<PromotionTileListDTOResponse> Offers(string status, int page, int size, string sort)
        {
            // With a positive MockTime the returned task is still pending when the method returns.
            // With zero, Task.Delay completes at once and so does the whole method.
            await Task.Delay(Numbers.MockTime);

            // Newtonsoft matches the camelCase keys to properties case-insensitively by default
            // and skips keys the DTO lacks, so the payload binds without extra settings.
            return JsonConvert.DeserializeObject<PromotionTileListDTOResponse>
                ("{\"pageNum\":1,\"pageSize\":10,\"totalPages\":1,\"firstPage\":true,\"lastPage\":true,\"totalItems\":3,\"itemCount\":3,\"orderBys\":[],\"items\":[{\"businessName\":null,\"promoId\":12,\"programCode\":\"VariableWelcome\",\"promoName\":\"Save up to $60 on your first visit\",\"startDate\":\"2019-01-21T00:00:00.000Z\",\"endDate\":\"2019-12-31T23:59:59.999Z\",\"siteUrl\":null,\"tileTitle\":\"Save up to $60 on your first visit\",\"tileMetricOne\":null,\"tileMetricTwo\":null,\"tileMetricOneDescription\":null,\"tileMetricTwoDescription\":null,\"tileForegroundPath\":\"promotool|images|tile|foreground12\",\"tileForegroundFilename\":null,\"tileBackgroundPath\":\"promotool|images|tile|background|12\",\"tileBackgroundFilename\":\"Welcome Offer_Final.jpg\",\"promotionTypeCode\":\"FLAT_PAYOUT\",\"statusTypeCode\":\"ACTIVE\",\"gameBased\":false,\"displayValues\":[],\"roleCode\":null,\"roleDesc\":null,\"location\":null,\"locationName\":null,\"locationPaxGroupId\":null,\"paxGroupId\":null},{\"businessName\":null,\"promoId\":26,\"programCode\":\"INTOUCHDTC_RESTY\",\"promoName\":\"Get Ready to Save $100 on Restylane®\",\"startDate\":\"2019-08-15T00:00:00.000Z\",\"endDate\":\"2019-11-15T23:59:59.999Z\",\"siteUrl\":null,\"tileTitle\":\"Get Ready to Save $100 on Restylane®\",\"tileMetricOne\":null,\"tileMetricTwo\":null,\"tileMetricOneDescription\":null,\"tileMetricTwoDescription\":null,\"tileForegroundPath\":\"promotool|images|tile|foreground26\",\"tileForegroundFilename\":null,\"tileBackgroundPath\":\"promotool|images|tile|background|26\",\"tileBackgroundFilename\":\"Tile image.jpg\",\"promotionTypeCode\":\"FLAT_PAYOUT\",\"statusTypeCode\":\"ACTIVE\",\"gameBased\":false,\"displayValues\":[],\"roleCode\":null,\"roleDesc\":null,\"location\":null,\"locationName\":null,\"locationPaxGroupId\":null,\"paxGroupId\":null},{\"businessName\":null,\"promoId\":40,\"programCode\":\"A1234\",\"promoName\":\"special promotion\",\"startDate\":\"2019-09-24T00:00:00.000Z\",\"endDate\":\"2019-10-31T23:59:59.999Z\",\"siteUrl\":null,\"tileTitle\":\"special promotion\",\"tileMetricOne\":null,\"tileMetricTwo\":null,\"tileMetricOneDescription\":null,\"tileMetricTwoDescription\":null,\"tileForegroundPath\":\"promotool|images|tile|foreground40\",\"tileForegroundFilename\":null,\"tileBackgroundPath\":\"promotool|images|tile|background|40\",\"tileBackgroundFilename\":\"puppy-dog.jpg\",\"promotionTypeCode\":\"FLAT_PAYOUT\",\"statusTypeCode\":\"ACTIVE\",\"gameBased\":false,\"displayValues\":[],\"roleCode\":null,\"roleDesc\":null,\"location\":null,\"locationName\":null,\"locationPaxGroupId\":null,\"paxGroupId\":null}]}");
        }

        /// <summary>
        /// Gives three tab records, all for promoId 12, named OVERVIEW, RULES and FAQ; the promoId
        /// argument is never compared with them. OVERVIEW and RULES each carry one CONTENT_PATH
        /// attribute whose ownerId equals the record's programActivityId (35 and 36). FAQ is
        /// INACTIVE with an empty attribute list, so a caller looking for its path finds none.
        /// </summary>
        public async Task<List<OfferWebsiteDTOResponse>> OfferDetailTabs(int promoId)
        {
            await Task.Delay(Numbers.MockTime);

            return JsonConvert.DeserializeObject<List<OfferWebsiteDTOResponse>>
                ("[{\"promoId\":12,\"programActivityId\":35,\"pageName\":\"OVERVIEW\",\"pageDescription\":null,\"fromDate\":\"2019-01-21T05:21:45.238Z\",\"thruDate\":null,\"statusTypeCode\":\"ACTIVE\",\"pagePath\":null,\"pageAttributes\":[{\"id\":40,\"ownerId\":35,\"type\":null,\"name\":\"CONTENT_PATH\",\"data\":\"promotool|website|overview|12\",\"date\":null}]},{\"promoId\":12,\"programActivityId\":36,\"pageName\":\"RULES\",\"pageDescription\":null,\"fromDate\":\"2019-01-21T05:21:45.241Z\",\"thruDate\":null,\"statusTypeCode\":\"ACTIVE\",\"pagePath\":null,\"pageAttributes\":[{\"id\":41,\"ownerId\":36,\"type\":null,\"name\":\"CONTENT_PATH\",\"data\":\"promotool|website|rules|12\",\"date\":null}]},{\"promoId\":12,\"programActivityId\":37,\"pageName\":\"FAQ\",\"pageDescription\":null,\"fromDate\":\"2019-01-21T05:21:45.245Z\",\"thruDate\":null,\"statusTypeCode\":\"INACTIVE\",\"pagePath\":null,\"pageAttributes\":[]}]");
        }

        /// <summary>
        /// Returns the content item whose path is the OVERVIEW tab's CONTENT_PATH with an "en|"
        /// segment in front. Its value is an HTML document held as a string, and the \/ escapes in
        /// the JSON become plain slashes once parsed.
        /// </summary>
        public async Task<OfferOverviewDTOResponse> OfferOverviewTab(int promoId)
        {
            await Task.Delay(Numbers.MockTime);

            return JsonConvert.DeserializeObject<OfferOverviewDTOResponse>("{\"contentManagedId\":65,\"path\":\"en|promotool|website|overview|12\",\"value\":\"<html>\n<head>\n\t<title><\\/title>\n<\\/head>\n<body>\n<p style=\\\"margin - bottom:11px\\\"><span style=\\\"font - size:11pt\\\"><span style=\\\"line - height:107 %\\\"><span style=\\\"font - family:Calibri,sans - serif\\\">Save up to $60 on your first visit when you choose\u00A0three treatments from <i>Dysport®<\\/i>, <i>Restylane® <\\/i>family of products, and <i>Sculptra® Aesthetic.<\\/i> Save $20 off one product, $40 off two products or $60 off three products.<\\/span><\\/span><\\/span><\\/p>\n<\\/body>\n<\\/html>\",\"updateStatusTypeCode\":null,\"updateComment\":null,\"fromDate\":\"2019-01-21T05:26:06.490Z\",\"thruDate\":null,\"createId\":\"admin\",\"updateId\":\"admin\"}");
        }

        /// <summary>
        /// Parses the same JSON text as OfferOverviewTab, now as OfferRulesDTOResponse, so the
        /// result has contentManagedId 65 and the overview path for any promoId.
        /// </summary>
        public async Task<OfferRulesDTOResponse> OfferRulesTab(int promoId)
        {
            await Task.Delay(Numbers.MockTime);

            return JsonConvert.DeserializeObject<OfferRulesDTOResponse>("{\"contentManagedId\":65,\"path\":\"en|promotool|website|overview|12\",\"value\":\"<html>\n<head>\n\t<title><\\/title>\n<\\/head>\n<body>\n<p style=\\\"margin - bottom:11px\\\"><span style=\\\"font - size:11pt\\\"><span style=\\\"line - height:107 %\\\"><span style=\\\"font - family:Calibri,sans - serif\\\">Save up to $60 on your first visit when you choose\u00A0three treatments from <i>Dysport®<\\/i>, <i>Restylane® <\\/i>family of products, and <i>Sculptra® Aesthetic.<\\/i> Save $20 off one product, $40 off two products or $60 off three products.<\\/span><\\/span><\\/span><\\/p>\n<\\/body>\n<\\/html>\",\"updateStatusTypeCode\":null,\"updateComment\":null,\"fromDate\":\"2019-01-21T05:26:06.490Z\",\"thruDate\":null,\"createId\":\"admin\",\"updateId\":\"admin\"}");
        }

        /// <summary>
        /// Reuses the same content string a third time, as OfferFaqDTOResponse; any property of
        /// that type with no matching key keeps its default value.
        /// </summary>
        public async Task<OfferFaqDTOResponse> OfferFaqTab(int promoId)
        {
            await Task.Delay(Numbers.MockTime);

            return JsonConvert.DeserializeObject<OfferFaqDTOResponse>("{\"contentManagedId\":65,\"path\":\"en|promotool|website|overview|12\",\"value\":\"<html>\n<head>\n\t<title><\\/title>\n<\\/head>\n<body>\n<p style=\\\"margin - bottom:11px\\\"><span style=\\\"font - size:11pt\\\"><span style=\\\"line - height:107 %\\\"><span style=\\\"font - family:Calibri,sans - serif\\\">Save up to $60 on your first visit when you choose\u00A0three treatments from <i>Dysport®<\\/i>, <i>Restylane® <\\/i>family of products, and <i>Sculptra® Aesthetic.<\\/i> Save $20 off one product, $40 off two products or $60 off three products.<\\/span><\\/span><\\/span><\\/p>\n<\\/body>\n<\\/html>\",\"updateStatusTypeCode\":null,\"updateComment\":null,\"fromDate\":\"2019-01-21T05:26:06.490Z\",\"thruDate\":null,\"createId\":\"admin\",\"updateId\":\"admin\"}");
        }
    }
}
