// Stand-in for Contentful.Core's ContentfulClient, ContentfulOptions, ContentfulException and QueryBuilder<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Contentful.Core.Configuration;
using Contentful.Core.Errors;
using Contentful.Core.Models;
using Contentful.Core.Search;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Contentful.Core
{
    /// <summary>
    /// Fetches content types and entries from the Delivery API over the given HttpClient. Each
    /// entry's sys is copied into its fields, and included assets replace their links, before the
    /// entry is read with the rich-text and asset converters.
    /// </summary>
    public class ContentfulClient
    {
        // Where the Delivery API is; the host points it at the backend stand-in.
        public static string BaseUrl = "https://cdn.contentful.com";

        private readonly HttpClient _http;
        private readonly ContentfulOptions _options;

        public ContentfulClient(HttpClient httpClient, ContentfulOptions options)
        {
            _http = httpClient;
            _options = options;
        }

        public async Task<ContentType> GetContentType(string contentTypeId)
        {
            var json = await Get("content_types/" + Uri.EscapeDataString(contentTypeId));
            return new ContentType { SystemProperties = json["sys"]?.ToObject<SystemProperties>() };
        }

        public async Task<ContentfulCollection<T>> GetEntries<T>(QueryBuilder<T> queryBuilder)
        {
            var json = await Get("entries" + queryBuilder.Build());
            var assets = (json["includes"]?["Asset"] as JArray ?? new JArray()).OfType<JObject>()
                .GroupBy(a => (string)a["sys"]?["id"]).ToDictionary(g => g.Key ?? "", g => g.First());
            var serializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Converters = { new ContentConverter(), new AssetConverter() }
            });
            var items = new List<T>();
            foreach (var entry in (json["items"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var fields = entry["fields"] as JObject ?? new JObject();
                if (fields["sys"] == null)
                    fields["sys"] = entry["sys"];
                items.Add(Resolve(fields, assets).ToObject<T>(serializer));
            }
            return new ContentfulCollection<T> { Items = items };
        }

        private async Task<JObject> Get(string path)
        {
            var url = $"{BaseUrl.TrimEnd('/')}/spaces/{_options.SpaceId}/environments/{_options.Environment ?? "master"}/{path}";
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _options.DeliveryApiKey);
            using (var response = await _http.SendAsync(request))
            {
                var body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    throw new ContentfulException($"{(int)response.StatusCode}: {body}");
                return JObject.Parse(body);
            }
        }

        // Replaces each link to an included asset by that asset ({sys, fields}).
        private static JToken Resolve(JToken token, Dictionary<string, JObject> assets)
        {
            if (token is JObject obj)
            {
                var sys = obj["sys"] as JObject;
                // Only asset links are resolved, and a link to another entry stays a bare link
                // object; the Contentful.Core client also resolves linked entries from the
                // includes.
                if ((string)sys?["type"] == "Link" && (string)sys["linkType"] == "Asset")
                    return assets.TryGetValue((string)sys["id"] ?? "", out var asset) ? asset : obj;
                foreach (var property in obj.Properties().ToList())
                    property.Value = Resolve(property.Value, assets);
            }
            else if (token is JArray array)
            {
                for (var i = 0; i < array.Count; i++)
                    array[i] = Resolve(array[i], assets);
            }
            return token;
        }
    }

    public class ContentfulCollection<T> : IEnumerable<T>
    {
        public IEnumerable<T> Items { get; set; }

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Contentful.Core.Configuration
{
    public class ContentfulOptions
    {
        public string SpaceId { get; set; }
        public string DeliveryApiKey { get; set; }
        public string PreviewApiKey { get; set; }
        public string Environment { get; set; }
    }
}

namespace Contentful.Core.Errors
{
    public class ContentfulException : Exception
    {
        public ContentfulException(string message) : base(message) { }
    }
}

namespace Contentful.Core.Search
{
    public class QueryBuilder<T>
    {
        private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

        public static QueryBuilder<T> New => new QueryBuilder<T>();

        public QueryBuilder<T> ContentTypeIs(string contentTypeId)
        {
            _parameters.Add(new KeyValuePair<string, string>("content_type", contentTypeId));
            return this;
        }

        public string Build() => _parameters.Count == 0 ? ""
            : "?" + string.Join("&", _parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
    }
}
