/*
 * Stands in for point redemption: after the shared mock delay it answers every request with one
 * fixed integer, never reading the request or participant id.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ZalteRio.Commons;
using ZalteRio.Exceptions;
using ZalteRio.Interfaces;
using TalroNor.CORE.Models.RedeemPoints;

namespace ZalteRio.MockServices
{
    public class MockRedeemPointsService : IRedeemPoints
    {

        public async Task<int> RedeemPointsAsync(RedeemPointsRequest redeemPointsRequest, string PaxId)
        {
            // Uses the same Numbers.MockTime delay as the other mock services.
            await Task.Delay(Numbers.MockTime);
            // A fixed integer result from redemption, returned for every call.
            return 15019470;
        }
    }
}
