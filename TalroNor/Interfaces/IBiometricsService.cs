/*
 * Declares biometric-login operations: offering and requesting biometrics, saving, updating,
 * reading and removing stored credentials, and toggling or querying whether it is enabled; only
 * the removal is synchronous.
 */
using System.Threading.Tasks;
using ZalteRio.Models.RequestObjects;

namespace TalroNor.Interfaces
{
    public interface IBiometricsService
    {
        Task<bool> OfferBiometricLogin();
        Task<bool> RequestBiometrics();
        Task SaveCredentials(string user, string password);
        Task UpdatePassword(string newPassword);
        Task<UserLoginCredentials> GetCredentials();
        void RemoveBiometricsData();
        Task ToggleBiometricLogin(bool isEnabled);
        Task<bool> UserHasBiometricsEnabled();
    }
}
