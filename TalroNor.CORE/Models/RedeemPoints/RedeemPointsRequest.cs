/*
 * Points redemption request: a whole-number amount and a free-text type.
 */
using Newtonsoft.Json;
namespace TalroNor.CORE.Models.RedeemPoints
{
    public class RedeemPointsRequest
    {
        public int amount { get; set; }
        public string type { get; set; }
    }
}
