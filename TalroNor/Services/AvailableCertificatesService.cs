/*
 * Fetches a participant's certificates from the rewards service and closes the certificate
 * screens, choosing where to go from how the screen was opened. CloseNav decides by whether the
 * screen came from a popup. CloseView decides by the fromDeeplink marker in local storage, which
 * it deletes once used.
 */
namespace TalroNor.Services
{
    using System.Threading.Tasks;
    using TalroNor.Interfaces;
    using ZalteRio.Interfaces;
    using ZalteRio.Models.MyRewards;
    using Prism.Navigation;
    using Unity;
    using TalroNor.CORE.Interfaces.Storage;
    using TalroNor.Common.DTOs;

    public class AvailableCertificatesService : IAvailableCertificatesService
    {
        private readonly IMyRewards _myRewards;
        private readonly IAppNavigationService _appNavigationService;
        private readonly ILocalStorageService _localStorageService;

        public AvailableCertificatesService(IMyRewards myRewards, IAppNavigationService appNavigationService, ILocalStorageService localStorageService)
        {
            _myRewards = myRewards;
            _appNavigationService = appNavigationService;
            _localStorageService = localStorageService;
        }

        /// <summary>
        /// Passes the pax id straight to the rewards service and returns its response unchanged.
        /// </summary>
        public async Task<CertificatesResponse> GetCertificates(string PaxId)
        {
            var response = await _myRewards.Certificates(PaxId);
            return response;
        }

        /// <summary>
        /// When opened from a popup, it waits one second and then navigates to the tab navigator by
        /// absolute path. Otherwise it goes back one page.
        /// </summary>
        public async Task CloseNav(bool IsFromPopUp, INavigationService NavigationService)
        {
            if (IsFromPopUp)
            {
                await Task.Delay(1000);
                await _appNavigationService.NavigateTo(NavigationService, "/HamburguerMenu/CustomNavigationPage/TabNavigator", false);
            }
            else
            {
                await _appNavigationService.GoBack(NavigationService);
            }
        }

        public async Task CloseView(INavigationService NavigationService)
        {
            try
            {
                // An empty or missing marker value means the view wasn't opened from a deep link,
                // so it just goes back.
                string fromDeeplink = (await _localStorageService.Get<StoredValueDTO, string>("fromDeeplink")).Value;
                string baseNavigation = $"/HamburguerMenu/CustomNavigationPage/TabNavigator?selectedTab=";

                if (string.IsNullOrEmpty(fromDeeplink))
                {
                    await _appNavigationService.GoBack(NavigationService);
                    return;
                }

                // Deleting the marker first means a later close goes back normally instead of
                // jumping to Home.
                await _localStorageService.Delete<StoredValueDTO, string>("fromDeeplink");
                await _appNavigationService.NavigateTo(NavigationService, baseNavigation + "Home", false);
            }
            catch (System.Exception ex)
            {
                // Any failure, including a null lookup result, is written to the console, and no
                // further navigation is tried.
                System.Console.WriteLine(ex);
            }
        }
    }
}
