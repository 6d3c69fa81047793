/*
 * Wraps a Contentful client. It exposes the client, fetches typed entry collections by id, and
 * reads string values out of content or JSON containers by token name or token value.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Contentful.Core;
using Contentful.Core.Models;

namespace TalroNor.CORE.Interfaces.Contentful
{
	public interface IContentfulService
	{
        // Properties.
		ContentfulClient Client { get; }

        // Methods.
		Task<ContentfulCollection<T>> GetEntries<T>(string id);
        string TryGetValueFromTokenKey(object content, string tokenName);
        string TryGetValueFromTokenValue(JContainer jContainer, string tokenValue);
    }
}
