/*
 * Points balance for one paxId: a total plus lists of earned and to-expiry entries. totalPoints is
 * stored, not summed from those lists.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.HomePage
{
    public class PointsBalanceResponse
    {
        public int paxId { get; set; }
        public List<PointsEarnedResponse> pointsEarned { get; set; }
        public List<PointsToExpiryResponse> pointsToExpiry { get; set; }
        public int totalPoints { get; set; }
    }
}
