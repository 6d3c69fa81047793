/*
 * Runs a terms command through the given navigation service, converts a LoginResponse into an
 * events string, and reads a number from such a string.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using ZalteRio.Models.NonAuthentication;

namespace TalroNor.Interfaces
{
    public interface IJoinNowService
    {
        Task TermsConditionsCommand(INavigationService NavigationService);
        string EventsConverter(LoginResponse response);
        int GetTermsAndConditionNumber(string events);
    }
}
