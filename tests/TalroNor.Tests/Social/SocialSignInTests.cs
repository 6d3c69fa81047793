using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static TalroNor.Tests.SignIn.SignInJobTests;

namespace TalroNor.Tests.Social
{
    // Job 4 through the host: sign-in with Google, Facebook or Apple for an identity the host names,
    // the social enrolment of job 6, where the loyalty server's answer routes, and the provider tokens.
    public class SocialSignInTests
    {
        private static string Fresh(params string[] commands)
        {
            var screen = "";
            On(Phone.Open(), phone => screen = Run(phone, new[] { "tap SIGN IN" }.Concat(commands).ToArray()));
            return screen;
        }

        [Theory]
        [InlineData("google", "GoogleLoginCommand")]
        [InlineData("facebook", "FacebookLoginCommand")]
        [InlineData("apple", "AppleLoginCommand")]
        public void A_new_identity_enrols_without_a_password_and_then_signs_in_to_Home(string provider, string command)
        {
            var email = $"{provider}{++Phone.Server.LastId}@example.com";
            On(Phone.Open(), phone =>
            {
                var step1 = Run(phone, "tap SIGN IN", $"identity {provider} {email} Nora Blake", "tap " + command);
                Assert.Contains("Entry First name: Nora", step1);
                Assert.Contains("Entry Last name: Blake", step1);
                var step2 = Run(phone, "pick Birthday 1988-07-09", "toggle Female", "toggle HasAcceptedTermsAndConditions", "tap Next");
                Assert.Contains("Entry Email address: " + email, step2);
                Assert.Contains("== Page Home", Run(phone, "type ZIP code 10001", "type Mobile number 2125550123", "tap Next"));
            });
            var p = Phone.Server.ByEmail(email);
            Assert.Null(p.Password);
            Assert.Single(p.SocialAccounts);
            Assert.Contains("== Page Home", Fresh($"identity {provider} {email} Nora Blake", "tap " + command));
        }

        [Fact]
        public void The_answer_routes_to_confirmation_terms_or_the_profile_check_and_a_cancelled_sign_in_stays_on_Login()
        {
            string Google(Backend.Participant p, params string[] after) => Fresh(new[] { $"identity google {p.Email} Sam Diaz", "tap GoogleLoginCommand" }.Concat(after).ToArray());
            Assert.Contains("== Page ConfirmationPage", Google(Member(m => m.PendingConfirmation = true)));
            Assert.Contains("== Page Home", Google(Member(m => m.PendingTerms.Add(2)), "toggle termsChk", "tap ACCEPT"));
            Assert.Contains("== Page OneTimeVerificationContent", Google(Member(m => m.VerifyProfile = true)));
            var known = Member();
            Assert.Contains("== Page Login", Fresh("tap AppleLoginCommand"));
            Assert.Contains("== Page Login", Fresh($"identity google {known.Email} Sam Diaz", "tap FacebookLoginCommand"));
            Assert.Empty(known.SocialAccounts);
        }

        [Fact]
        public async Task A_code_is_exchanged_once_a_revoked_token_is_refused_and_enrolment_refuses_an_email_in_use()
        {
            var server = "";
            On(Phone.Open(), phone => server = phone.BackendUrl);
            var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            var back = await client.GetAsync($"{server}/google-accounts/o/oauth2/auth?redirect_uri=app:/cb&login_hint=zoe{++Phone.Server.LastId}@example.com");
            var code = new FormUrlEncodedContent(new[] { KeyValuePair.Create("code", Regex.Match(back.Headers.Location.ToString(), @"code=(\w+)").Groups[1].Value) });
            var tokens = JsonNode.Parse(await (await client.PostAsync(server + "/google-oauth2/token", code)).Content.ReadAsStringAsync());
            Assert.Equal(400, (int)(await client.PostAsync(server + "/google-oauth2/token", code)).StatusCode);
            Task<HttpResponseMessage> Social(string path, string body = "") => client.SendAsync(new HttpRequestMessage(HttpMethod.Post, $"{server}/api/rest/social-media/Google/{path}")
            {
                Headers = { { "Auth-Token", (string)tokens["id_token"] } }, Content = new StringContent(body, Encoding.UTF8, "application/json")
            });
            Assert.Contains("SELF_ENROLLMENT", await (await Social("login")).Content.ReadAsStringAsync());
            Assert.Contains("EMAIL_IN_USE", await (await Social("self-enrollment", "{\"emailDTO\":{\"emailAddress\":\"ann@example.com\"}}")).Content.ReadAsStringAsync());
            await client.PostAsync($"{server}/google-accounts/o/oauth2/revoke?token={tokens["access_token"]}", null);
            Assert.Equal(401, (int)(await Social("login")).StatusCode);
        }
    }
}
