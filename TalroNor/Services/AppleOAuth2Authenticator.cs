/*
 * Builds the Sign in with Apple authorization URL from a client id and redirect URL. The
 * constructor fixes InitialUrl from AppleIdUrl at that moment, so later changes affect only new
 * instances. GetInitialUrlAsync encodes the fixed parameters into InitialUrl's query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

using Xamarin.Auth;

namespace TalroNor.Services
{
    public class AppleOAuth2Authenticator
    {
        // Apple's host; a setting can point it elsewhere.
        public static string AppleIdUrl = "https://appleid.apple.com";

        public string ClientId { get; set; }
        public string ResponseType { get; set; } = "code id_token";
        public string Scope { get; set; } = "name email";
        public Uri RedirectUrl { get; set; }
        public Uri CallbackUrl { get; set; }
        public Uri InitialUrl { get; set; }
        /// <summary>
        /// State and Nonce are taken from Util once per instance, so every URL this instance builds
        /// carries the same pair.
        /// </summary>
        public string State { get; set; } = Util.GenerateState();
        public string Nonce { get; set; } = Util.GenerateNonce();
        public AppleOAuth2Authenticator(string clientId, Uri redirectUrl, Uri callbackUrl)
        {
            ClientId = clientId;
            RedirectUrl = redirectUrl;
            CallbackUrl = callbackUrl;
            InitialUrl = new Uri(AppleIdUrl + "/auth/authorize");
        }

        public Task<Uri> GetInitialUrlAsync(Dictionary<string, string> custom_query_parameters = null)
        {
            var values = new Dictionary<string, string>()
            {
                {"client_id", ClientId },
                {"redirect_uri", RedirectUrl.ToString() },
                {"response_type", ResponseType },
                {"scope", Scope },
                {"response_mode", "form_post" },
                {"state", State},
                {"nonce", Nonce}
            };
            // HttpUtility.UrlEncode turns spaces into plus signs, so Scope "name email" becomes
            // name+email; form_post asks Apple to POST the result to redirect_uri.
            var query = string.Join("&", values.Select(x => HttpUtility.UrlEncode(x.Key) + "=" + HttpUtility.UrlEncode(x.Value)));
            // Setting Query replaces any query on InitialUrl; the returned task is already
            // completed.
            return Task.FromResult(new UriBuilder(InitialUrl)
            {
                Query = query

            }.Uri);
        }
    }
}
