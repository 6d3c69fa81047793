using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ZalteRio.Commons;
using ZalteRio.Exceptions;
using ZalteRio.Models.Errors;

namespace ZalteRio.Base
{
    /// <summary>
    /// HTTP calls to the backend: a relative path is joined to Api.BASE_URL (an absolute URL is
    /// used as it is), bodies go and come as JSON, and the session token from secure storage is
    /// sent as Auth-Token. A failed status raises HttpServerException, except that an error array
    /// answering a call typed object is returned for the caller to read as ErrorMessageDTO. No
    /// answer, or one that is not JSON of the expected shape, raises ServiceException.
    /// </summary>
    public class BaseService
    {
        private static readonly HttpClient Client = new HttpClient();
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        protected Task<T> GetAsync<T>(string url) => SendAsync<T>(HttpMethod.Get, url, null, false, null);

        /// <summary>
        /// useSocialToken true (the social-media calls) sends the provider token kept under
        /// "oAuthToken" in place of the session token; false or null sends the session token.
        /// </summary>
        protected Task<T> PostAsync<T>(string url, object requestObject = null, bool? useSocialToken = null, Dictionary<string, string[]> headerContent = null)
            => SendAsync<T>(HttpMethod.Post, url, requestObject, useSocialToken == true, headerContent);

        protected Task<T> PutAsync<T>(string url, object requestObject) => SendAsync<T>(HttpMethod.Put, url, requestObject, false, null);

        protected Task<T> DeleteAsync<T>(string url) => SendAsync<T>(HttpMethod.Delete, url, null, false, null);

        protected virtual Dictionary<string, string> GetHeaders(string url, string authToken = null)
        {
            var headers = new Dictionary<string, string> { { "Accept", "application/json" } };
            if (!string.IsNullOrEmpty(authToken))
                headers.Add("Auth-Token", authToken);
            return headers;
        }

        /// <summary>
        /// Throws HttpServerException for a status outside 2xx; its UserMessage is the first
        /// message of the error array in the body, or the status when there is none.
        /// </summary>
        protected virtual void CheckStatusServer(HttpContent resContent, HttpMethod resMethod, HttpStatusCode resStatusCode, string responseBody)
        {
            if ((int)resStatusCode >= 200 && (int)resStatusCode < 300)
                return;
            string message = null;
            try
            {
                message = JsonConvert.DeserializeObject<List<ErrorMessageDTO>>(responseBody)?.FirstOrDefault()?.message;
            }
            catch (JsonException)
            {
            }
            throw new HttpServerException(resContent, resMethod, resStatusCode, message ?? $"The server answered {(int)resStatusCode} {resStatusCode}.");
        }

        private async Task<T> SendAsync<T>(HttpMethod method, string url, object requestObject, bool useSocialToken, Dictionary<string, string[]> headerContent)
        {
            var absolute = url.StartsWith("http://") || url.StartsWith("https://");
            var request = new HttpRequestMessage(method, absolute ? url : Api.BASE_URL + url);
            var headers = GetHeaders(url, await SecureStorage.GetAsync(useSocialToken ? "oAuthToken" : "authToken"));
            foreach (var header in headers.Where(h => h.Value != null))
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            foreach (var header in headerContent ?? new Dictionary<string, string[]>())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            if (requestObject != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(requestObject, Settings), Encoding.UTF8, "application/json");

            HttpResponseMessage response;
            string body;
            try
            {
                response = await Client.SendAsync(request);
                body = await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                throw new ServiceException("The server could not be reached.", method.Method, url, ex);
            }

            var errorArray = !response.IsSuccessStatusCode && typeof(T) == typeof(object) && body.TrimStart().StartsWith("[");
            if (!errorArray)
                CheckStatusServer(response.Content, method, response.StatusCode, body);
            try
            {
                return string.IsNullOrWhiteSpace(body) ? default(T) : JsonConvert.DeserializeObject<T>(body, Settings);
            }
            catch (JsonException ex)
            {
                throw new ServiceException("The server's answer could not be read.", method.Method, url, ex);
            }
        }
    }
}
