/*
 * Answers the IMyRewards calls with fixed sample data. Each async method awaits Numbers.MockTime
 * and then parses a hard-coded JSON string into its response type, ignoring every argument it
 * receives. No state is kept between calls and no call order is required, because each call parses
 * its string again and returns new objects. The fixtures refer to one another: the points ledger
 * nets to the reported balance, and certificate codes and treatment ids reappear across methods.
 * PurchasedCertificatesActivity has no canned data, and SetHeaderTitle is a synchronous label
 * mapping.
 */
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using TalroNor.CORE.Models.MyRewards.ActivitySummary;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.MyRewards;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalteRio.MockServices
{
    /// <summary>
    /// Has no fields, so calls share nothing except the Numbers.MockTime setting that drives the
    /// delay in each async method.
    /// </summary>
    public class MockMyRewardsService : IMyRewards
    {
        /// <summary>
        /// PaxId is ignored, so every participant gets the same page of five certificates.
        /// totalItems and itemCount both say 5, which matches the length of items. orderBys
        /// declares expirationDate descending, but the items stay in the order they are written,
        /// and nothing here re-sorts them.
        /// </summary>
        public async Task<CertificatesResponse> Certificates(string PaxId)
        {
            // The delay runs before parsing, so the returned task finishes only after
            // Numbers.MockTime has elapsed. Callers therefore yield at their await much as they
            // would on a network round trip.
            await Task.Delay(Numbers.MockTime);
            // The string is parsed on every call, so each caller gets its own CertificatesResponse
            // instance. Changing one instance has no effect on what later calls return.
            return JsonConvert.DeserializeObject<CertificatesResponse>("{\"pageNum\":1,\"pageSize\":10,\"totalPages\":1,\"firstPage\":true,\"lastPage\":true,\"totalItems\":5,\"itemCount\":5,\"orderBys\":[{\"property\":\"expirationDate\",\"ascending\":false}],\"items\":[{\"id\":4745818,\"code\":\"IqOL7PjT7MrL7iE\",\"categoryCode\":\"CONSUMER\",\"description\":\"ASPIRE Fenvenor Rewards Treatment Certificate\",\"issuedDate\":\"2019-10-22\",\"activationDate\":\"2019-10-22\",\"expirationDate\":\"2019-12-21\",\"amount\":50,\"status\":\"ACTIVE\"},{\"id\":4745821,\"code\":\"V6xAksB2pPrYUha\",\"categoryCode\":\"CONSUMER\",\"description\":\"ASPIRE Fenvenor Rewards Treatment Certificate\",\"issuedDate\":\"2019-10-24\",\"activationDate\":\"2019-10-24\",\"expirationDate\":\"2019-12-23\",\"amount\":30,\"status\":\"ACTIVE\"},{\"id\":4745787,\"code\":\"jJhO3MtOTxJoVS4\",\"categoryCode\":\"RESTYDTC\",\"description\":\"Be Restylane® Ready: $100 off any Restylane, Restylane-L®, Restylane® Silk, Restylane® Lyft, Restylane® Refyne, and or Restylane® Defyne Treatment.\",\"issuedDate\":\"2019-10-21\",\"activationDate\":\"2019-10-21\",\"expirationDate\":\"2020-01-19\",\"amount\":10,\"status\":\"ACTIVE\"},{\"id\":4745788,\"code\":\"ANRBTpHcuzXFhtb\",\"categoryCode\":\"RESTYDTC\",\"description\":\"Be Restylane® Ready: $100 off any Restylane, Restylane-L®, Restylane® Silk, Restylane® Lyft, Restylane® Refyne, and or Restylane® Defyne Treatment.\",\"issuedDate\":\"2019-10-21\",\"activationDate\":\"2019-10-21\",\"expirationDate\":\"2020-01-19\",\"amount\":10,\"status\":\"ACTIVE\"},{\"id\":4745789,\"code\":\"4xOnFbuKntf2muX\",\"categoryCode\":\"RESTYDTC\",\"description\":\"Be Restylane® Ready: $100 off any Restylane, Restylane-L®, Restylane® Silk, Restylane® Lyft, Restylane® Refyne, and or Restylane® Defyne Treatment.\",\"issuedDate\":\"2019-10-21\",\"activationDate\":\"2019-10-21\",\"expirationDate\":\"2020-01-19\",\"amount\":10,\"status\":\"ACTIVE\"}]}");
        }

        /// <summary>
        /// PaxId is ignored, and the same balance comes back for anyone.
        /// </summary>
        public async Task<PointsBalanceResponse> PointsBalance(string PaxId)
        {
            await Task.Delay(Numbers.MockTime);
            // totalPoints is 1985, the net of the PointsActivity ledger below. pointsToExpiry and
            // pointsEarned each hold a single entry with dateRange "60" and pointsTotal 0, so any
            // expiry or earned-points display built from this data shows zero.
            return JsonConvert.DeserializeObject<PointsBalanceResponse>("{\"paxId\":2510724,\"totalPoints\":1985,\"pointsToExpiry\":[{\"dateRange\":\"60\",\"pointsTotal\":0,\"totalConsumers\":null,\"consumerPercentage\":null}],\"pointsEarned\":[{\"dateRange\":\"60\",\"pointsTotal\":0,\"totalConsumers\":null,\"consumerPercentage\":null}]}");
        }

        /// <summary>
        /// Ignores PaxId and returns 5 by parsing the literal "5" as an int. The value matches the
        /// five certificates that Certificates lists, but it is not counted from them.
        /// </summary>
        public async Task<int> CertificatesToExpire(string PaxId)
        {
            await Task.Delay(Numbers.MockTime);
            return JsonConvert.DeserializeObject<int>("5");
        }

        /// <summary>
        /// statusPoints, dateStart and dateEnd are not applied. The same 18 rows come back for any
        /// status filter or date range, so filter logic cannot be exercised against this mock.
        /// </summary>
        public async Task<PointsActivityResponse> PointsActivity(string PaxId, string statusPoints, string dateStart, string dateEnd)
        {
            await Task.Delay(Numbers.MockTime);

             // The ledger balances: the four "Purchased Certificate" rows total -1700 (-200, -700,
             // -500, -300). The fourteen earning rows total 3685, which includes three promotion
             // rows of 10 each. 3685 - 1700 = 1985, the totalPoints from PointsBalance. Two of the
             // purchase rows carry the first two certificate codes from Certificates. itemCount is
             // 0 and pageSize is -1 even though 18 items follow, so code that reads itemCount
             // instead of counting items sees an empty page.
             return JsonConvert.DeserializeObject<PointsActivityResponse>("{\"items\":[{\"id\":null,\"earnedDate\":\"2019-10-16T14:39:16.223Z\",\"activity\":\"Purchased Certificate\",\"balance\":-200,\"dateExpiring\":\"2019-12-15T14:39:16.233Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"rbAOf5gLZJrjdfv\"},{\"id\":null,\"earnedDate\":\"2019-10-16T14:39:26.770Z\",\"activity\":\"Purchased Certificate\",\"balance\":-700,\"dateExpiring\":\"2019-12-15T14:39:26.773Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"zDXKtlEYBxwY0W4\"},{\"id\":null,\"earnedDate\":\"2019-10-22T21:57:59.243Z\",\"activity\":\"Purchased Certificate\",\"balance\":-500,\"dateExpiring\":\"2019-12-21T21:57:59.257Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"IqOL7PjT7MrL7iE\"},{\"id\":null,\"earnedDate\":\"2019-10-24T20:06:00.950Z\",\"activity\":\"Purchased Certificate\",\"balance\":-300,\"dateExpiring\":\"2019-12-23T20:06:00.983Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"V6xAksB2pPrYUha\"},{\"id\":null,\"earnedDate\":\"2019-10-16T14:27:41.753Z\",\"activity\":\"Bonus Points\",\"balance\":300,\"dateExpiring\":\"2020-07-16T14:27:41.753Z\",\"statusPoints\":\"SPLIT\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-16T14:27:56.527Z\",\"activity\":\"Treatment Points\",\"balance\":400,\"dateExpiring\":\"2020-07-16T14:27:56.527Z\",\"statusPoints\":\"PROCESSED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-16T14:28:13.790Z\",\"activity\":\"Promotion Points\",\"balance\":200,\"dateExpiring\":\"2020-07-16T14:28:13.790Z\",\"statusPoints\":\"PROCESSED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-16T14:28:58.753Z\",\"activity\":\"Bonus Points\",\"balance\":600,\"dateExpiring\":\"2020-07-16T14:28:58.753Z\",\"statusPoints\":\"SPLIT\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-16T14:29:10.840Z\",\"activity\":\"Treatment Points\",\"balance\":500,\"dateExpiring\":\"2020-07-16T14:29:10.840Z\",\"statusPoints\":\"SPLIT\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-16T14:29:33.260Z\",\"activity\":\"Promotion Points\",\"balance\":700,\"dateExpiring\":\"2020-07-16T14:29:33.260Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-17T17:25:50.850Z\",\"activity\":\"Bonus Points\",\"balance\":320,\"dateExpiring\":\"2020-07-17T17:25:50.850Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-17T17:26:02.037Z\",\"activity\":\"Treatment Points\",\"balance\":10,\"dateExpiring\":\"2020-07-17T17:26:02.037Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-17T17:26:14.297Z\",\"activity\":\"Promotion Points\",\"balance\":25,\"dateExpiring\":\"2020-07-17T17:26:14.297Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-21T00:00:00.000Z\",\"activity\":\"Promotion\",\"balance\":10,\"dateExpiring\":\"2020-07-21T00:00:00.000Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"special promotion\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-21T00:00:00.000Z\",\"activity\":\"Promotion\",\"balance\":10,\"dateExpiring\":\"2020-07-21T00:00:00.000Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"special promotion\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-21T00:00:00.000Z\",\"activity\":\"Promotion\",\"balance\":10,\"dateExpiring\":\"2020-07-21T00:00:00.000Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\" \",\"location\":\" \",\"promotion\":\"special promotion\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-21T00:00:00.000Z\",\"activity\":\"TREATMENT-Restylane\",\"balance\":400,\"dateExpiring\":\"2020-07-21T00:00:00.000Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\"JANE ROE\",\"location\":\"SAMPLE CLINIC\",\"promotion\":\"\",\"certificate\":\"\"},{\"id\":null,\"earnedDate\":\"2019-10-21T00:00:00.000Z\",\"activity\":\"TREATMENT-Dysport\",\"balance\":200,\"dateExpiring\":\"2020-07-21T00:00:00.000Z\",\"statusPoints\":\"APPROVED\",\"enteredBy\":\"John Doe\",\"location\":\"Example Skin Care Center\",\"promotion\":\"\",\"certificate\":\"\"}],\"startIndex\":0,\"endIndex\":0,\"pageNum\":1,\"pageSize\":-1,\"itemCount\":0}");
        }

        /// <summary>
        /// paxid, the date range, page and size are all ignored. page and size default to null and
        /// have no effect, so the result is always a single page holding all 13 headers.
        /// </summary>
        public async Task<ActivityHeadersResponse> ActivityHeaders( string paxid, string dateStart, string dateEnd, int? page = null, int? size = null)
        {
            await Task.Delay(Numbers.MockTime);
            // The 13 headers are 5 POINTSREDEEMED, 3 BONUSPOINTSEARNED and 5 TREATMENT entries,
            // listed newest first. Each header has exactly one "detail" link. The TREATMENT links
            // point at a treatments path, and the other two types point at activity paths under
            // the patient. The detail methods below take a link string but ignore it, so every
            // header of a given type opens the same detail.
            return JsonConvert.DeserializeObject<ActivityHeadersResponse>("{\"pageNum\":1,\"pageSize\":13,\"totalPages\":1,\"firstPage\":true,\"lastPage\":true,\"totalItems\":13,\"itemCount\":13,\"orderBys\":[],\"items\":[{\"date\":\"2020-01-26\",\"type\":\"POINTSREDEEMED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/point-redemptions?activity-date=2020-01-26\"}]},{\"date\":\"2020-01-21\",\"type\":\"POINTSREDEEMED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/point-redemptions?activity-date=2020-01-21\"}]},{\"date\":\"2020-01-20\",\"type\":\"POINTSREDEEMED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/point-redemptions?activity-date=2020-01-20\"}]},{\"date\":\"2020-01-20\",\"type\":\"BONUSPOINTSEARNED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/bonus-awards?activity-date=2020-01-20\"}]},{\"date\":\"2020-01-19\",\"type\":\"TREATMENT\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/treatments/11335272?include-awards=true\"}]},{\"date\":\"2020-01-17\",\"type\":\"POINTSREDEEMED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/point-redemptions?activity-date=2020-01-17\"}]},{\"date\":\"2020-01-10\",\"type\":\"POINTSREDEEMED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/point-redemptions?activity-date=2020-01-10\"}]},{\"date\":\"2020-01-10\",\"type\":\"BONUSPOINTSEARNED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/bonus-awards?activity-date=2020-01-10\"}]},{\"date\":\"2020-01-08\",\"type\":\"TREATMENT\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/treatments/11333497?include-awards=true\"}]},{\"date\":\"2020-01-08\",\"type\":\"BONUSPOINTSEARNED\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/patients/2264669/activities/bonus-awards?activity-date=2020-01-08\"}]},{\"date\":\"2019-10-17\",\"type\":\"TREATMENT\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/treatments/11335156?include-awards=true\"}]},{\"date\":\"2019-10-01\",\"type\":\"TREATMENT\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/treatments/11335154?include-awards=true\"}]},{\"date\":\"2019-08-23\",\"type\":\"TREATMENT\",\"links\":[{\"rel\":\"detail\",\"type\":\"GET\",\"href\":\"/treatments/11335158?include-awards=true\"}]}]}");
        }

        /// <summary>
        /// treatmentLink is ignored, so every TREATMENT header resolves to this one treatment.
        /// </summary>
        public async Task<TreatmentActivityResponse> TreatmentActivity(string treatmentLink)
        {
            await Task.Delay(Numbers.MockTime);
            // The treatment id 11333497 appears in one TREATMENT header link and again as
            // redemptionTreatmentId on the redeemed certificate, so the two views agree. The three
            // line items have quantities 9, 3 and 4 with award amounts 1000, 0 and 0, so only the
            // first product earns points. The single redeemed certificate is worth 60.0 and is
            // still PENDING.
            return JsonConvert.DeserializeObject<TreatmentActivityResponse>("{\"id\":11333497,\"hcpName\":\"SAMPLECLINIC\",\"recorder\":{\"firstName\":\"JANE\",\"lastName\":\"ROE\"},\"treatmentLineItems\":[{\"product\":{\"id\":1,\"name\":\"Restylane\"},\"quantity\":9,\"award\":{\"amount\":1000,\"expirationDate\":\"2020-10-08\"}},{\"product\":{\"id\":4,\"name\":\"RestylaneDefyne\"},\"quantity\":3,\"award\":{\"amount\":0,\"expirationDate\":\"2020-10-08\"}},{\"product\":{\"id\":6,\"name\":\"RestylaneSilk\"},\"quantity\":4,\"award\":{\"amount\":0,\"expirationDate\":\"2020-10-08\"}}],\"promotionAwards\":[],\"redeemedCertificates\":[{\"id\":3720227,\"issuedToPaxId\":2264669,\"code\":\"xoPnDuIItLj8PP9\",\"categoryId\":1,\"description\":\"$20offoneproductOR$40offtwoproductsor$60offthreeproducts\",\"issuedDate\":\"2019-12-11\",\"activationDate\":\"2019-12-11\",\"expirationDate\":\"2020-02-09\",\"redemptionDate\":\"2020-01-08\",\"redemptionTreatmentId\":11333497,\"amount\":60.0,\"status\":\"PENDING\",\"multipleVariantsExist\":false,\"name\":\"WELCOME\",\"purchasePrice\":null,\"transferable\":false}]}");
        }

        /// <summary>
        /// redeemPointLink is ignored, and every POINTSREDEEMED header yields the same eight
        /// certificates.
        /// </summary>
        public async Task<List<RedeemedPointResponse>> RedeemedPointActivity(string redeemPointLink)
        {
            await Task.Delay(Numbers.MockTime);
            // In every entry, purchasePrice is ten times amount: 30.0 costs 300, 100.0 costs 1000,
            // and 10.0 costs 100. The eight amounts sum to 480, so the points spent total 4800.
            // All eight are ACTIVE, with a null redemptionDate and a null redemptionTreatmentId.
            return JsonConvert.DeserializeObject<List<RedeemedPointResponse>>("[{\"id\":3721725,\"issuedToPaxId\":2264669,\"code\":\"Nu3PObYz7FrPCas\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":30.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":300,\"transferable\":true},{\"id\":3721726,\"issuedToPaxId\":2264669,\"code\":\"fVfmknvRklwDGmp\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":100.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":1000,\"transferable\":true},{\"id\":3721731,\"issuedToPaxId\":2264669,\"code\":\"iTCPzFBMYartotv\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":100.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":1000,\"transferable\":true},{\"id\":3721733,\"issuedToPaxId\":2264669,\"code\":\"a4OTl1kUJovyZuI\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":30.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":300,\"transferable\":true},{\"id\":3721734,\"issuedToPaxId\":2264669,\"code\":\"NTa4wAZavKPPFZo\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":10.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":100,\"transferable\":true},{\"id\":3721735,\"issuedToPaxId\":2264669,\"code\":\"y4JO02jGIvwJkDw\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":100.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":1000,\"transferable\":true},{\"id\":3721739,\"issuedToPaxId\":2264669,\"code\":\"nmobfX4hIIeqLRX\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":100.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":1000,\"transferable\":true},{\"id\":3721741,\"issuedToPaxId\":2264669,\"code\":\"eS40ep7TtvvrE7k\",\"categoryId\":3,\"description\":\"ASPIREFenvenorRewardsTreatmentCertificate\",\"issuedDate\":\"2020-01-20\",\"activationDate\":\"2020-01-20\",\"expirationDate\":\"2020-03-20\",\"redemptionDate\":null,\"redemptionTreatmentId\":null,\"amount\":10.0,\"status\":\"ACTIVE\",\"multipleVariantsExist\":false,\"name\":\"CONSUMER\",\"purchasePrice\":100,\"transferable\":true}]");
        }

        /// <summary>
        /// bonusPointLink is ignored, and every BONUSPOINTSEARNED header yields the same list.
        /// </summary>
        public async Task<List<BonusPointResponse>> BonusPointActivity(string bonusPointLink)
        {
            await Task.Delay(Numbers.MockTime);
            // Five identical entries of 100 points each, for 500 points in total, all sharing one
            // description and one expiration.
            return JsonConvert.DeserializeObject<List<BonusPointResponse>>("[{\"description\":\"ReferralPoints\",\"amount\":100,\"expirationDate\":\"2020-10-10\"},{\"description\":\"ReferralPoints\",\"amount\":100,\"expirationDate\":\"2020-10-10\"},{\"description\":\"ReferralPoints\",\"amount\":100,\"expirationDate\":\"2020-10-10\"},{\"description\":\"ReferralPoints\",\"amount\":100,\"expirationDate\":\"2020-10-10\"},{\"description\":\"ReferralPoints\",\"amount\":100,\"expirationDate\":\"2020-10-10\"}]");
        }

        /// <summary>
        /// Unlike the other methods, this one has no delay and no JSON. The Task itself is null,
        /// not a task with a null result, so awaiting the return value directly throws
        /// NullReferenceException. A caller has to test the returned value before awaiting it.
        /// </summary>
        public Task<List<PurchasedCertificatesResponse>> PurchasedCertificatesActivity(string detailsLink)
        {
            return null; 
        }

        /// <summary>
        /// paxId is ignored and the result is always 79. This value is fixed independently of the
        /// five certificates in Certificates and the eight in RedeemedPointActivity, so counts and
        /// list lengths disagree.
        /// </summary>
        public async Task<int> CertificatesCount(string paxId)
        {
            await Task.Delay(Numbers.MockTime);
            return JsonConvert.DeserializeObject<int>("79");
        }

        /// <summary>
        /// Synchronous with no delay. Only an exact, case-sensitive "TREATMENT" is relabelled to
        /// "Office Visit". Every other value passes through unchanged, for example "POINTSREDEEMED"
        /// or "Treatment", and a null input comes back as null because the comparison is simply
        /// false.
        /// </summary>
        public string SetHeaderTitle(string categoryName)
        {
            if (categoryName == "TREATMENT")
                categoryName = "Office Visit";
            return categoryName;
        }
    }
}
