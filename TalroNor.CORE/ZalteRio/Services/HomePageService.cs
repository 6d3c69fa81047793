/*
 * Fetches a home-page value for a participant. ProfileCompleted issues a GET to the
 * profile-completed validation URL and returns the integer the server sends back.
 */
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Base;
using System.Threading.Tasks;
using ZalteRio.Models.MyRewards;
using System.Net.Http;

namespace ZalteRio.Services
{
    public class HomePageService : BaseService, IHomePage
    {
        public async Task<int> ProfileCompleted(string PaxId)
        {
            return await GetAsync<int>(Api.HomePage.ProfileCompletedValidation(PaxId));
        }
    }
}
