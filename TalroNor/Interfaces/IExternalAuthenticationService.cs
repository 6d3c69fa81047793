/*
 * Declares Google, Facebook and Apple sign-in as asynchronous operations without parameters or
 * results.
 */
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface IExternalAuthenticationService
    {
        Task GoogleLogin();

        Task FacebookLogin();

        Task AppleLogin();
    }
}
