/*
 * Loads the member's points balance through IMyRewards, using the id IMyProfileService holds.
 * Total and ToExpire are exposed read-only and raised through SetProperty. The certificate methods
 * take their own member id and return the counts as text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Rewards;
using ZalteRio.Interfaces;

namespace TalroNor.CORE.Services.Rewards
{
    /// <summary>
    /// The member's points balance: Total, and ToExpire as the sum of the points due to expire.
    /// </summary>
    public class RewardsPointsService : BindableService, IRewardsPointsService
    {
        private readonly IAppLoggerService _appLoggerService;
        private readonly IMyRewards _myRewards;
        private readonly IMyProfileService _myProfileService;

        private double? _total;
        private double? _toExpire;

        public double? Total => _total;
        public double? ToExpire => _toExpire;

        public RewardsPointsService(IAppLoggerService appLoggerService, IMyRewards myRewards, IMyProfileService myProfileService)
        {
            _appLoggerService = appLoggerService;
            _myRewards = myRewards;
            _myProfileService = myProfileService;
        }

        public async Task LoadData()
        {
            try
            {
                // Needs the profile service's PaxId to be loaded first.
                var balance = await _myRewards.PointsBalance(_myProfileService.PaxId);
                SetProperty(ref _total, balance?.totalPoints, nameof(Total));
                // A null balance sets both values to null, and a missing expiry list gives a null
                // ToExpire. For example, expiry items of 100 and 50 points give 150. On an error
                // both keep their old values.
                SetProperty(ref _toExpire, balance?.pointsToExpiry?.Sum(item => item.pointsTotal), nameof(ToExpire));
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        public async Task<string> GetCertificatesTotalPoints(string paxid) =>
            (await _myRewards.CertificatesCount(paxid)).ToString();

        public async Task<string> GetCertificatesTotalPointsToExpire(string paxid) =>
            (await _myRewards.CertificatesToExpire(paxid)).ToString();
    }
}
