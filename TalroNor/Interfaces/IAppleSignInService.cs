/*
 * One asynchronous sign-in call that returns an AppleAccount; it is declared in the Services
 * namespace.
 */
using System.Threading.Tasks;

namespace TalroNor.Services
{
    public interface IAppleSignInService
    {
        Task<AppleAccount> SignInAsync();
    }
}
