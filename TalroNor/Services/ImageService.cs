/*
 * Offers the same operations as the cache wrapper above over the shared FFImageLoading instance:
 * whole-cache and per-key invalidation across all cache types, preloading by URL and MD5 cache
 * keys.
 */
using TalroNor.CORE.Interfaces;
using CacheType = FFImageLoading.Cache.CacheType;
using System.Threading.Tasks;

namespace TalroNor.Services
{
    public class ImageService : IImageService
    {
        FFImageLoading.IImageService CacheService => FFImageLoading.ImageService.Instance;

        public async Task ClearCache()
        {
            await this.CacheService.InvalidateCacheAsync(CacheType.All);
        }

        public async Task ClearCache(string key)
        {
            await this.CacheService.InvalidateCacheEntryAsync(key, CacheType.All, true);
        }

        public bool Preload(string url)
        {
            var request = this.CacheService.LoadUrl(url);
            return request.Preload;
        }

        /// <summary>
        /// The key is the configured MD5 hash of reference, so the same reference always maps to
        /// the same key that ClearCache(string) expects.
        /// </summary>
        public string GetCacheKeyFor(string reference)
        {
            return this.CacheService.Config.MD5Helper.MD5(reference);
        }

    }
}
