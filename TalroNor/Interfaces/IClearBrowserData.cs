/*
 * Declares a single synchronous operation that clears stored browser data.
 */
namespace TalroNor.Interfaces
{
    public interface IClearBrowserData
    {
        void ClearData();
    }
}
