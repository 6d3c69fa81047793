/*
 * Signs the user in with Apple through the system web authenticator. SignInAsync opens the
 * AppleOAuth2Authenticator's initial URL with WebAuthenticator and waits for the redirect to the
 * app scheme. It then checks the id_token's nonce claim against the authenticator's nonce before
 * building an AppleAccount.
 */
using IdentityModel.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TalroNor.Services
{
    public class WebAppleSignInService : IAppleSignInService
    {
        // The site Apple posts the result to, which sends it on to the app; a setting can point it elsewhere.
        public static string SignInCallbackUrl = "https://signin.example/signin_callback";

        TaskCompletionSource<AppleAccount> tcsAccount;
        public async Task<AppleAccount> SignInAsync()
        {
            tcsAccount = new TaskCompletionSource<AppleAccount>();

            Uri callbackUrl = new Uri("com.example.rewards.applesignin://");

            var appleAuth = new AppleOAuth2Authenticator(
                "YOUR_APPLE_SERVICES_ID",
                new Uri(SignInCallbackUrl),
                callbackUrl);

            var result = await WebAuthenticator.AuthenticateAsync(appleAuth.GetInitialUrlAsync().Result, callbackUrl);

            var token = JwtToken.Decode(result?.Properties["id_token"]);
            var hashedNonce = token.Payload["nonce"]?.ToString();

            // A nonce that differs from the authenticator's throws, so no account is returned.
            if (appleAuth.Nonce != hashedNonce)
            {
                throw new InvalidOperationException("Invalid or non-matching nonce returned");
            }

            AppleAccount account = AppleAccount.FromParameters(result.Properties);

            tcsAccount.TrySetResult(account);
            // The completion source is set just above, so this await completes at once with the
            // account.
            return await tcsAccount.Task;
        }
    }
}
