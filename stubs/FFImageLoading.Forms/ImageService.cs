// Stand-in for FFImageLoading's ImageService, its configuration and CacheType: an image cache in memory.
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FFImageLoading.Cache;

namespace FFImageLoading
{
    public interface IImageService
    {
        Configuration Config { get; }
        Task InvalidateCacheAsync(CacheType cacheType);
        Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar);
        TaskParameter LoadUrl(string url);
    }

    public class ImageService : IImageService
    {
        public static IImageService Instance { get; } = new ImageService();

        static readonly HttpClient http = new HttpClient();
        internal readonly ConcurrentDictionary<string, Task<byte[]>> Cache = new ConcurrentDictionary<string, Task<byte[]>>();

        public Configuration Config { get; } = new Configuration();

        public Task InvalidateCacheAsync(CacheType cacheType)
        {
            Cache.Clear();
            return Task.CompletedTask;
        }

        // removeSimilar also drops the entries whose key starts with this one.
        public Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar)
        {
            foreach (var k in Cache.Keys.Where(k => k == key || removeSimilar && k.StartsWith(key)))
                Cache.TryRemove(k, out _);
            return Task.CompletedTask;
        }

        public TaskParameter LoadUrl(string url) => new TaskParameter(this, url);

        internal Task<byte[]> Download(string url) =>
            Cache.AddOrUpdate(url, http.GetByteArrayAsync, (u, t) => t.IsFaulted || t.IsCanceled ? http.GetByteArrayAsync(u) : t);
    }

    public class TaskParameter
    {
        readonly ImageService service;
        readonly string url;

        internal TaskParameter(ImageService service, string url)
        {
            this.service = service;
            this.url = url;
        }

        // Starts loading the image into the cache (once per URL, again after a failure); true
        // when it is there already.
        public bool Preload => service.Download(url).Status == TaskStatus.RanToCompletion;
    }

    public class Configuration
    {
        public MD5Helper MD5Helper { get; } = new MD5Helper();
    }

    public class MD5Helper
    {
        // The hex MD5 of the text, as a cache file name.
        public string MD5(string input)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType { All }
}
