/*
 * Declares fetching and activating remote configuration, and reading one value by key as a
 * caller-chosen type.
 */
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface IFirebaseRemoteConfigService
    {
        Task FetchAndActivateAsync();

        Task<TInput> GetAsync<TInput>(string key);
    }
}
