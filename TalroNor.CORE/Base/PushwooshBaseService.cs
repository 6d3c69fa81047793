/*
 * Sends JSON requests to the Pushwoosh API through one static HttpClient shared by all instances.
 * PostAsync forwards to ExecuteAsync, which joins PushwooshApi.BASE_URL and the relative path,
 * replaces the shared client's default headers with those from GetHeaders, serializes any request
 * object to JSON, sends it and reads the reply body as a string. The status is handed to
 * CheckStatusServer before the body is deserialized into T. An HttpServerException thrown along
 * the way is rethrown as a new one with the same content, method, status code and user message.
 */
using TalroNor.CORE.Commons;
using ZalteRio.Base;
using ZalteRio.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TalroNor.CORE.Base
{
    public class PushwooshBaseService : BaseService
    {
        /// <summary>
        /// Shared by every instance, so its DefaultRequestHeaders are rewritten at the start of
        /// each ExecuteAsync call.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public PushwooshBaseService()
        {

        }

        /// <summary>
        /// Ignores both arguments and returns only an Accept header for JSON.
        /// </summary>
        protected override Dictionary<string, string> GetHeaders(string url, string authToken = null)
        {
            var headers = new Dictionary<string, string>() {
               { "Accept", "application/json" }
           };

            return headers;
        }

        public async Task<T> PostAsync<T>(string urlRequest, Object requestObject = null)
        {
            return await ExecuteAsync<T>(urlRequest, requestObject, HttpMethod.Post);
        }

        async Task<T> ExecuteAsync<T>(string urlRequest, Object requestObject, HttpMethod method, string baseUrl = null)
        {
            try
            {
                // With no baseUrl the path is appended to BASE_URL, so
                // PushwooshApi.RegisterEndpoint() yields BASE_URL followed by /registerDevice.
                var request = new HttpRequestMessage(method, (baseUrl ?? PushwooshApi.BASE_URL) + urlRequest);

                var headers = GetHeaders(urlRequest);
                // Cleared first so only this call's headers stay on the shared client; null values
                // are skipped below.
                client.DefaultRequestHeaders.Clear();
                headers.Keys.ToList().ForEach(key =>
                {
                    if (headers[key] != null)
                    {
                        client.DefaultRequestHeaders.Add(key, headers[key]);
                    }
                });

                if (requestObject != null)
                {
                    try
                    {
                        // Null properties are left out of the JSON body, which is sent as UTF-8
                        // application/json.
                        request.Content = new StringContent(JsonConvert.SerializeObject(requestObject, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), Encoding.UTF8, "application/json");
                    }
                    catch (Exception ex)
                    {
                        var x = ex.Message;
                    }
                }
                string responseContent;
                using (var requestResponse = await client.SendAsync(request, CancellationToken.None))
                {
                    responseContent = await requestResponse.Content.ReadAsStringAsync();
                    // The body is read before the status check so the check can receive it as
                    // text.
                    CheckStatusServer(requestResponse.Content, requestResponse.RequestMessage.Method, requestResponse.StatusCode, responseContent);
                }

                return JsonConvert.DeserializeObject<T>(responseContent, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            catch (HttpServerException sre)
            {
                throw new HttpServerException(sre.HttpServerContent, sre.MethodType, sre.StatusCode, sre.UserMessage);
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected override void CheckStatusServer(HttpContent resContent, HttpMethod resMethod, HttpStatusCode resStatusCode, string responseBody)
        {
            base.CheckStatusServer(resContent, resMethod, resStatusCode, responseBody);
        }
    }
}
