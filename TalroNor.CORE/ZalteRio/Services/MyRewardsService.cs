/*
 * Serves the rewards pages. Each request becomes a GET through BaseService.GetAsync, with the URL
 * built by Api.RewardsPage or Api.HomePage and the JSON reply deserialized into the matching
 * response model. The methods share no state and need no particular call order. SetHeaderTitle is
 * the only method that makes no request; it maps a category code to a display title.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Base;
using ZalteRio.Models.MyRewards;
using TalroNor.CORE.Models.MyRewards.ActivitySummary;
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using System.Net.Http;

namespace ZalteRio.Services
{
    public class MyRewardsService : BaseService, IMyRewards
    {
        public async Task<CertificatesResponse> Certificates(string PaxId)
        {
            return await GetAsync<CertificatesResponse>(Api.RewardsPage.Certificates(PaxId));
        }

        public async Task<PointsBalanceResponse> PointsBalance(string PaxId)
        {
            return await GetAsync<PointsBalanceResponse>(Api.RewardsPage.PointsBalance(PaxId));
        }

        public async Task<PointsActivityResponse> PointsActivity(string PaxId, string statusPoints, string dateStart, string dateEnd)
        {
            return await GetAsync<PointsActivityResponse>(Api.RewardsPage.PointsActivity(PaxId, statusPoints, dateStart, dateEnd));
        }

        /// <summary>
        /// page and size are optional; when left null they are passed on to PointActivityHeaders as
        /// null.
        /// </summary>
        public async Task<ActivityHeadersResponse> ActivityHeaders(string paxid, string dateStart, string dateEnd, int? page = null, int? size = null)
        {
            return await GetAsync<ActivityHeadersResponse>(Api.RewardsPage.PointActivityHeaders(paxid, dateStart, dateEnd, page, size));
        }

        /// <summary>
        /// Takes a link string instead of a participant id and lets Api.RewardsPage build the URL
        /// from it. The redeemed-point, bonus-point and purchased-certificate methods below work
        /// the same way.
        /// </summary>
        public async Task<TreatmentActivityResponse> TreatmentActivity(string treatmentLink)
        {
            return await GetAsync<TreatmentActivityResponse>(Api.RewardsPage.TreatmentActivity(treatmentLink));
        }

        public async Task<List<RedeemedPointResponse>> RedeemedPointActivity(string redeemPointLink)
        {
            return await GetAsync<List<RedeemedPointResponse>>(Api.RewardsPage.RedeemPointActivity(redeemPointLink));
        }

        public async Task<List<BonusPointResponse>> BonusPointActivity(string bonusPointLink)
        {
            return await GetAsync<List<BonusPointResponse>>(Api.RewardsPage.BonusPointActivity(bonusPointLink));
        }

        public async Task<List<PurchasedCertificatesResponse>> PurchasedCertificatesActivity(string detailsLink)
        {
            return await GetAsync<List<PurchasedCertificatesResponse>>(Api.RewardsPage.PurchasedCertificatesActivity(detailsLink));
        }

        public string SetHeaderTitle(string categoryName)
        {
            // Only the exact upper-case code TREATMENT is renamed. SetHeaderTitle("TREATMENT")
            // returns "Office Visit", while "treatment" or any other value, null included, falls
            // to default and comes back unchanged.
            switch (categoryName)
            {
                case "TREATMENT":
                    categoryName = "Office Visit";
                    break;
                default:
                    break;
            }
            return categoryName;
        }

        public async Task<int> CertificatesToExpire(string PaxId)
        {
            return await GetAsync<int>(Api.HomePage.CertificateToExpiry(PaxId));
        }

        public async Task<int> CertificatesCount(string paxId)
        {
            return await GetAsync<int>(Api.HomePage.CertificateTotal(paxId));
        }
    }
}
