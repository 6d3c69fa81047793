/*
 * A single platform call with no arguments and no result, which displays email clients.
 */
namespace TalroNor.Interfaces
{
    public interface IAppSelectorDependency
    {
        void DisplayEmailClients();
    }
}
