/*
 * Exposes point totals as nullable doubles, a LoadData call, and certificate point totals returned
 * as strings for a given pax id.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces.Rewards
{
    public interface IRewardsPointsService : INotifyPropertyChanged
    {
        double? Total { get; }
        double? ToExpire { get; }
        Task LoadData();
        Task<string> GetCertificatesTotalPoints(string paxid);
        Task<string> GetCertificatesTotalPointsToExpire(string paxid);
    }
}
