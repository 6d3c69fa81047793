/*
 * GetAsync and SetAsync return tasks, but both remove methods return void, so callers have nothing
 * to await.
 */
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces
{
    public interface ISecureStorageService
    {
        Task<string> GetAsync(string key);
        Task SetAsync(string key, string Value);
        void RemoveAsync(string key);
        void RemoveAllAsyc();
    }
}
