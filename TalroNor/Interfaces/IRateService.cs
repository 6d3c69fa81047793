/*
 * A single parameterless call, InvokeRate, with no return value.
 */
namespace TalroNor.Interfaces
{
    public interface IRateService
    {
        void InvokeRate();
    }
}
