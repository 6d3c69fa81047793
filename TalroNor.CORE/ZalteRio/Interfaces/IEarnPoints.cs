/*
 * Declares offer calls: a paged Offers list that takes status, page, size and sort, then the
 * detail tabs, overview, rules and FAQ, each fetched separately by promoId.
 */
using TalroNor.CORE.Models.EarnPoints;
using ZalteRio.Models.EarnPoints;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalteRio.Interfaces
{
    public interface IEarnPoints
    {
        Task<PromotionTileListDTOResponse> Offers(string status, int page, int size, string sort);
        Task<List<OfferWebsiteDTOResponse>> OfferDetailTabs(int promoId);
        Task<OfferOverviewDTOResponse> OfferOverviewTab(int promoId);
        Task<OfferRulesDTOResponse> OfferRulesTab(int promoId);
        Task<OfferFaqDTOResponse> OfferFaqTab(int promoId);
    }
}
