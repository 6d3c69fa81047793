/*
 * Declares ProfileCompleted, which returns an int for a PaxId.
 */
using System.Threading.Tasks;

namespace ZalteRio.Interfaces
{
    public interface IHomePage
    {
        Task<int> ProfileCompleted(string PaxId);
    }
}
