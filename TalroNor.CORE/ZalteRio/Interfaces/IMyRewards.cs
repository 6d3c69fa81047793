/*
 * Declares rewards queries: certificates, point balance and activity, activity headers, and
 * certificate counts by pax id. Four detail methods take a link string instead of an id, and
 * SetHeaderTitle is the only synchronous member.
 */
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using ZalteRio.Models.MyRewards;
using TalroNor.CORE.Models.Pushwoosh.Response;
using TalroNor.CORE.Models.MyRewards;
using TalroNor.CORE.Models.MyRewards.ActivitySummary;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalteRio.Interfaces
{
    public interface IMyRewards
    {
        Task<CertificatesResponse> Certificates(string PaxId);
        Task<PointsBalanceResponse> PointsBalance(string PaxId);
        /// <summary>
        /// statusPoints, dateStart and dateEnd are passed as strings.
        /// </summary>
        Task<PointsActivityResponse> PointsActivity(string PaxId, string statusPoints, string dateStart, string dateEnd);
        /// <summary>
        /// page and size default to null when omitted.
        /// </summary>
        Task<ActivityHeadersResponse> ActivityHeaders(string paxid, string fromDate, string toDate, int? page = null, int? size = null);
        Task<TreatmentActivityResponse> TreatmentActivity(string treatmentLink);
        Task<List<RedeemedPointResponse>> RedeemedPointActivity(string redeemPointLink);
        Task<List<BonusPointResponse>> BonusPointActivity(string bonusPointLink);
        Task<List<PurchasedCertificatesResponse>> PurchasedCertificatesActivity(string detailsLink);
        string SetHeaderTitle(string categoryName);
        Task<int> CertificatesToExpire(string PaxId);
        Task<int> CertificatesCount(string paxId);
    }
}
