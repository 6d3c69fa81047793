/*
 * Declares the app's authentication operations: login and enrollment login, social-login data
 * saving, persisting credentials and keys, a remember-password check, password reset, push
 * registration and logout. The login and navigation methods take the caller's INavigationService
 * and IPageDialogService as parameters rather than holding their own, so each call acts on
 * whichever page stack is passed in.
 */
using ZalteRio.Models.NonAuthentication;
using ZalteRio.Models.RequestObjects;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface IAuthenticationService
    {
        Task ExecuteLogin(INavigationService NavigationService, IPageDialogService PageDialogService);

        Task PushNotificationRegister();

        string CNSConverter(string Mail);

        Task SaveInfoKey();

        Task GoToLoginPage(INavigationService NavigationService);

        Task SaveData(string email, string password, LoginResponse loginResponse);

        Task SaveSocialData(INavigationService NavigationService, LoginResponse response);

        Task<bool> IsRememberPasswordEnabled();

        Task SaveDBKeys(bool enablePass);

        /// <summary>
        /// Returns an untyped object, so callers must cast or inspect the result themselves.
        /// </summary>
        Task<object> DoResetPassword(string Password, string RegistrationToken, string userName);

        Task ExecuteLoginEnrollment(INavigationService NavigationService, IPageDialogService PageDialogService, string Email, string Password);

        Task SaveInfoKeyEnrollment();

        Task Logout();

    }
}
