/*
 * Wraps the shared FFImageLoading service instance. It computes cache keys as MD5 hashes of a
 * reference, and it invalidates cached images across all cache types or preloads them by URL.
 */
using TalroNor.CORE.Interfaces;
using FFImageLoading;
using System.Threading.Tasks;

namespace TalroNor.Services
{
    public class ImageCacheService : IImageCacheService
    {

        FFImageLoading.IImageService CacheServiceActions => FFImageLoading.ImageService.Instance;

        public string GetKeyFor(string reference)
        {
            return this.CacheServiceActions.Config.MD5Helper.MD5(reference);
        }

        public async Task Clear()
        {
            await this.CacheServiceActions.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All);
        }

        public async Task ClearFor(string key)
        {
            await CacheServiceActions.InvalidateCacheEntryAsync(key, FFImageLoading.Cache.CacheType.All, true);
        }

        /// <summary>
        /// Creates a load request for url and returns that request's Preload value; nothing is
        /// awaited here.
        /// </summary>
        public bool Preload(string url)
        {
            var request = CacheServiceActions.LoadUrl(url);
            return request.Preload;
        }

    }
}
