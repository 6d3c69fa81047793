/*
 * View models implement this to expose a read-only practice name string.
 */
namespace TalroNor.ViewModels.Interfaces
{
    public interface IHeadeablePageViewModel
    {
        string MyHCPPracticeName { get; }
    }
}
