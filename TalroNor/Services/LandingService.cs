/*
 * Resets the stored social-network sign-in state when the landing screen appears. It saves "false"
 * under InactiveSocialNetwork through the SQLite Insert helper. It then removes the SocialNetwork,
 * oAuthToken, SMFirstName, SMLastName, SMBirthday and SMEmail entries from secure storage. Any
 * exception is written to the console and not rethrown.
 */
using TalroNor.CORE.Interfaces;
using TalroNor.Interfaces;
using System;
using System.Threading.Tasks;
using TalroNorSQLite;

namespace TalroNor.Services
{
    public class LandingService : ILandingService
    {
        private readonly ISecureStorageService _secureStorageService;

        public LandingService(ISecureStorageService secureStorageService) 
        {
            _secureStorageService = secureStorageService;
        }

        public async Task OnAppearingInstructions()
        {
            try
            {
                #region reset the social network session status

                // Each step runs on the thread pool and is awaited before the next starts, so the
                // key save happens first. The RemoveAsync tasks started inside the later steps are
                // not awaited, so a removal may still be pending when this method returns.
                await Task.Run(() =>
                {
                    return Insert.SaveKey("InactiveSocialNetwork", "false");
                });

                await Task.Run(() =>
                {
                    _secureStorageService.RemoveAsync("SocialNetwork");
                });

                await Task.Run(() =>
                {
                    _secureStorageService.RemoveAsync("oAuthToken");
                });

                await Task.Run(() =>
                {
                    _secureStorageService.RemoveAsync("SMFirstName");
                });
                await Task.Run(() =>
                {
                    _secureStorageService.RemoveAsync("SMLastName");
                });
                await Task.Run(() =>
                {
                    _secureStorageService.RemoveAsync("SMBirthday");
                });
                await Task.Run(() =>
                {
                    _secureStorageService.RemoveAsync("SMEmail");
                });

                #endregion
            }
            catch (Exception ex) { Console.WriteLine(ex); }
        }
    }
}
