/*
 * Declares fetching certificates for a given PaxId and closing the view through a navigation
 * service the caller passes in.
 */
using ZalteRio.Models.MyRewards;
using System.Threading.Tasks;
using Prism.Navigation;

namespace TalroNor.Interfaces
{
    public interface IAvailableCertificatesService
    {
        Task<CertificatesResponse> GetCertificates(string PaxId);
        Task CloseNav(bool IsFromPopUp, INavigationService NavigationService);
        Task CloseView(INavigationService NavigationService);
    }
}
