/*
 * Two parameterless asynchronous operations that return no value; callers can await them.
 */
using System.Threading.Tasks;

namespace TalroNor.Interfaces.CustomerJourney
{
    public interface ICustomerMilestoneService
    {
        Task SetSuccessfulLoginRateMilestone();
        Task InvokeSpecialistPreferredMilestone();
    }
}
