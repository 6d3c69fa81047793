/*
 * Matches IImageCacheService one for one; ClearCache is overloaded for all entries or for one key.
 */
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces
{
    public interface IImageService
    {
        string GetCacheKeyFor(string reference);
        Task ClearCache();
        Task ClearCache(string key);
        bool Preload(string url);
    }
}
