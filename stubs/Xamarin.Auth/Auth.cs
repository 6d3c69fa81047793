// Stand-in for Xamarin.Auth (Authenticator, OAuth2Authenticator, Account, AuthenticatorCompletedEventArgs, OAuthLoginPresenter).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace Xamarin.Auth
{
    public class Account
    {
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) => Account = account;

        public bool IsAuthenticated => Account != null;
        public Account Account { get; }
    }

    public abstract class Authenticator
    {
        /// <summary>
        /// Nothing here reads these three settings, which steer the Xamarin.Auth sign-in window.
        /// </summary>
        public bool AllowCancel { get; set; }
        public bool ShowErrors { get; set; }
        public bool ClearCookiesBeforeLogin { get; set; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        // The account signed in, or null when the user closed the sign-in window.
        protected internal void OnCompleted(Account account) => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));

        protected internal abstract Task<Account> SignInAsync();
    }

    public class OAuth2Authenticator : Authenticator
    {
        readonly string clientId, clientSecret, scope;
        readonly Uri authorizeUrl, redirectUrl, accessTokenUrl;

        /// <summary>
        /// getUsernameAsync and isUsingNativeUI are ignored, and Account has no Username for the
        /// first to fill.
        /// </summary>
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl,
            Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.scope = scope;
            this.authorizeUrl = authorizeUrl;
            this.redirectUrl = redirectUrl;
            this.accessTokenUrl = accessTokenUrl;
        }

        // The authorization code flow: the browser at the authorize address, then the code exchanged
        // at the token address; the account holds the token answer's fields.
        protected internal override async Task<Account> SignInAsync()
        {
            var state = Guid.NewGuid().ToString("N");
            WebAuthenticatorResult result;
            try
            {
                result = await WebAuthenticator.AuthenticateAsync(new Uri($"{authorizeUrl}?client_id={Uri.EscapeDataString(clientId)}&redirect_uri={Uri.EscapeDataString(redirectUrl.OriginalString)}&response_type=code&scope={Uri.EscapeDataString(scope)}&state={state}"), redirectUrl);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            // A missing code, a state mismatch or a failed token request gives null, so Completed
            // reports no authentication; Xamarin.Auth raises its Error event instead.
            if (!result.Properties.TryGetValue("code", out var code) || !result.Properties.TryGetValue("state", out var returned) || returned != state)
                return null;
            var form = new Dictionary<string, string> { ["grant_type"] = "authorization_code", ["code"] = code, ["redirect_uri"] = redirectUrl.OriginalString, ["client_id"] = clientId };
            if (!string.IsNullOrEmpty(clientSecret))
                form["client_secret"] = clientSecret;
            using (var client = new HttpClient())
            {
                var response = await client.PostAsync(accessTokenUrl, new FormUrlEncodedContent(form));
                if (!response.IsSuccessStatusCode)
                    return null;
                var account = new Account();
                foreach (var field in JObject.Parse(await response.Content.ReadAsStringAsync()).Properties())
                    account.Properties[field.Name] = field.Value.ToString();
                return account;
            }
        }
    }
}

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        // The sign-in window: Completed is raised on the UI thread once it closes, after Login returns.
        public void Login(Authenticator authenticator) => Complete(authenticator);

        private async void Complete(Authenticator authenticator)
        {
            await Task.Yield();
            authenticator.OnCompleted(await authenticator.SignInAsync());
        }
    }
}
