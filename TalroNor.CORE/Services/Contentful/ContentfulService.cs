/*
 * Wraps a Contentful delivery client and adds two JSON lookup helpers. The constructor builds the
 * client once from constants; if that throws, the error is logged and Client stays null.
 * GetEntries makes two calls: it resolves a content type, then queries entries of that type. Both
 * helpers return an empty string instead of throwing when input is missing, cannot be parsed or
 * does not match.
 */
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.Common.Services.Utils;
using Contentful.Core;
using Contentful.Core.Configuration;
using Contentful.Core.Errors;
using Contentful.Core.Models;
using Contentful.Core.Search;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Formatting = Newtonsoft.Json.Formatting;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TalroNor.CORE.Services.Contentful
{
    public class ContentfulService : IContentfulService
    {
        /// <summary>
        /// Is null if the constructor's setup threw, because those exceptions are logged and not
        /// rethrown.
        /// </summary>
        public ContentfulClient Client { get; }
        private readonly IAppLoggerService _appLogger;

        public ContentfulService(IAppLoggerService appLogger)
        {
            try
            {
                _appLogger = appLogger;
                // Each service instance creates its own HttpClient and hands it to the
                // ContentfulClient.
                var httpClient = new HttpClient();
                var options = new ContentfulOptions()
                {
                    SpaceId = ContentfulAPI.SPACE_ID,
                    PreviewApiKey = ContentfulAPI.PREVIEW_API_KEY,
                    DeliveryApiKey = ContentfulAPI.DELIVERY_API_KEY,
                    Environment = ContentfulAPI.ENVIRONMENT_NAME
                };
                Client = new ContentfulClient(httpClient, options);
            }
            catch (ContentfulException contentfulException)
            {
                // Logs only when a logger was supplied; the exception is not rethrown, so the
                // instance is still created.
                appLogger?.AddError(contentfulException);
            }
            catch (Exception exception)
            {
                appLogger?.AddError(exception);
            }
        }

        /// <summary>
        /// The id is a content type id; its resolved system id is used to filter the entry query to
        /// that type.
        /// </summary>
        public async Task<ContentfulCollection<T>> GetEntries<T>(string id)
        {
            var contentType = await Client?.GetContentType(id);
            var builder = QueryBuilder<T>.New.ContentTypeIs(contentType.SystemProperties.Id);
            return await Client?.GetEntries(builder);
        }

        /// <summary>
        /// Serializes the content in an object and returns the value in the key inserted
        /// </summary>
        /// <param name="content">The object with model to be serialized</param>
        /// <param name="tokenName">The token key for the value to be returned</param>
        public string TryGetValueFromTokenKey(object content, string tokenName)
        {
            try
            {
                if (content == null || string.IsNullOrEmpty(tokenName))
                    return string.Empty;
                // content.ToString() must yield JSON object text; any other text makes Parse
                // throw, and the catch turns that into an empty string.
                var serializer = JObject.Parse(content.ToString());
                // tokenName is a JSON path such as "fields.title"; SelectToken returns null when
                // nothing matches.
                var token = serializer.SelectToken(tokenName);
                // Formatting.None yields compact JSON, so a string value comes back quoted: a
                // token holding abc returns "abc" with the quote characters included.
                return token == null ? string.Empty : (token ?? string.Empty).ToString(Formatting.None);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Search for the inserted value in the JSON container and returns the value
        /// </summary>
        /// <param name="jContainer">The Jons container model to be searched</param>
        /// <param name="tokenValue">The token value to be searched</param>
        public string TryGetValueFromTokenValue(JContainer jContainer, string tokenValue)
        {
            try
            {
                if (jContainer == null || string.IsNullOrEmpty(tokenValue))
                    return string.Empty;
                // Compares the text of each value the container yields against the search text;
                // the first exact, case-sensitive match wins.
                foreach (var item in jContainer.Values())
                {
                    var findValue = item.ToString();
                    // Returns the search text itself on a match, so the result is either
                    // tokenValue or empty and works as a presence check.
                    if (findValue == tokenValue)
                        return findValue;
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
