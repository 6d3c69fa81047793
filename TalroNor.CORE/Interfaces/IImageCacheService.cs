/*
 * Declares cache key lookup, whole or per-key clearing, and URL preloading for images.
 */
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces
{
    public interface IImageCacheService
    {
        string GetKeyFor(string reference);
        Task Clear();
        Task ClearFor(string key);
        bool Preload(string url);
    }
}
