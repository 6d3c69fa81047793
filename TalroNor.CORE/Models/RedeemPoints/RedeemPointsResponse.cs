/*
 * Has only an empty constructor and no members, so it holds no response data.
 */
namespace TalroNor.CORE.Models.RedeemPoints
{
    public class RedeemPointsResponse
    {
        public RedeemPointsResponse()
        {
        }
    }
}
