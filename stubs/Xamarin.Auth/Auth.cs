// Stand-in for Xamarin.Auth (Authenticator, OAuth2Authenticator, Account, AuthenticatorCompletedEventArgs, OAuthLoginPresenter).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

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
        public bool AllowCancel { get; set; }
        public bool ShowErrors { get; set; }
        public bool ClearCookiesBeforeLogin { get; set; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        // The account signed in, or null when the user closed the sign-in window.
        protected internal void OnCompleted(Account account) => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
    }

    public class OAuth2Authenticator : Authenticator
    {
        // Kept for the sign-in through the provider's endpoints, which is not done here yet.
        readonly string clientId, clientSecret, scope;
        readonly Uri authorizeUrl, redirectUrl, accessTokenUrl;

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
    }
}

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        // The sign-in window would open here; signing in through a provider is not done yet, so
        // the user closes it and Completed reports no account. It is raised on the UI thread
        // after Login returns, as a window closed later would.
        public void Login(Authenticator authenticator) =>
            Device.BeginInvokeOnMainThread(() => authenticator.OnCompleted(null));
    }
}
