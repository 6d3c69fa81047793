/*
 * Reads earn-points offer data. Each method builds an endpoint from Api.EarnPoints and returns the
 * result of the inherited GetAsync, typed as that endpoint's response DTO.
 */
using TalroNor.CORE.Models.EarnPoints;
using ZalteRio.Base;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.EarnPoints;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalteRio.Services
{
    public class EarnPointsService : BaseService, IEarnPoints
    {
        /// <summary>
        /// Gets a page of offer tiles filtered by status; page, size and sort are passed unchanged
        /// to the endpoint builder.
        /// </summary>
        public async Task<PromotionTileListDTOResponse> Offers(string status, int page, int size, string sort)
        {
            return await base.GetAsync<PromotionTileListDTOResponse>(Api.EarnPoints.CurrentOffers(status, page, size, sort));
        }

        /// <summary>
        /// Unlike the single-object tab calls below, the details endpoint is read as a list for the
        /// given promotion id.
        /// </summary>
        public async Task<List<OfferWebsiteDTOResponse>> OfferDetailTabs(int promoId)
        {
            return await base.GetAsync<List<OfferWebsiteDTOResponse>>(Api.EarnPoints.OfferDetails(promoId));
        }

        public async Task<OfferOverviewDTOResponse> OfferOverviewTab(int promoId)
        {
            return await base.GetAsync<OfferOverviewDTOResponse>(Api.EarnPoints.CurrentOffersOverview(promoId));
        }

        public async Task<OfferRulesDTOResponse> OfferRulesTab(int promoId)
        {
            return await base.GetAsync<OfferRulesDTOResponse>(Api.EarnPoints.CurrentOffersRules(promoId));
        }

        public async Task<OfferFaqDTOResponse> OfferFaqTab(int promoId)
        {
            return await base.GetAsync<OfferFaqDTOResponse>(Api.EarnPoints.CurrentOffersFaq(promoId));
        }
    }
}
