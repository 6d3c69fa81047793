/*
 * Redeems points for a participant: it posts the RedeemPointsRequest to the redeem URL built from
 * PaxId and returns the integer the server sends back.
 */
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Base;
using System.Threading.Tasks;
using TalroNor.CORE.Models.RedeemPoints;
using System.Net.Http;

namespace ZalteRio.Services
{
    public class RedeemPointsService : BaseService, IRedeemPoints
    {
        public async Task<int> RedeemPointsAsync(RedeemPointsRequest redeemPointsRequest, string PaxId)
        {
            return await PostAsync<int>(Api.RedeemYourPoints.Redeem(PaxId), redeemPointsRequest);
        }
    }
}
