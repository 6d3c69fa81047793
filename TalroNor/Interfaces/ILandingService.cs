/*
 * One parameterless asynchronous step for appearing, which callers can await.
 */
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface ILandingService
    {
        Task OnAppearingInstructions();
    }
}
