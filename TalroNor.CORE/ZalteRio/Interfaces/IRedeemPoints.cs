/*
 * Declares an awaitable operation redeeming points for a given PaxId, returning an int.
 */
using System.Threading.Tasks;
using RedeemPointsModels = TalroNor.CORE.Models.RedeemPoints;

namespace ZalteRio.Interfaces
{
    public interface IRedeemPoints
    {
        Task<int> RedeemPointsAsync(
            RedeemPointsModels.RedeemPointsRequest redeemPointsRequest, string PaxId);
    }
}
