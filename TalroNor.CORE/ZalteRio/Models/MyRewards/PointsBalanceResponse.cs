/*
 * Holds a participant's total points with two breakdowns by date range: one for points nearing
 * expiry and one for points earned. The two nested classes have the same shape but are separate
 * types, so a list of one cannot be assigned to the other.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.MyRewards
{
    public class PointsBalanceResponse
    {
        public int paxId { get; set; }
        public double totalPoints { get; set; }
        public List<PointsToExpiry> pointsToExpiry { get; set; }
        public List<PointsEarned> pointsEarned { get; set; }

        public class PointsToExpiry
        {
            public string dateRange { get; set; }
            public double pointsTotal { get; set; }
            public object totalConsumers { get; set; }
            public object consumerPercentage { get; set; }
        }

        public class PointsEarned
        {
            public string dateRange { get; set; }
            public double pointsTotal { get; set; }
            public object totalConsumers { get; set; }
            public object consumerPercentage { get; set; }
        }
    }
}
