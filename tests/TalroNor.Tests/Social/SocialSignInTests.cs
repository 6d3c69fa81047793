/*
 * Drives social sign-in through a host phone. The "identity" command sets the account the provider
 * returns before a provider button is tapped. Fresh runs a command list on a new phone after
 * tapping SIGN IN and returns the last screen. That lets each routing case start from a clean
 * Login page.
 */
using System.Linq;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Social
{
    // Through the host: sign-in with Google, Facebook or Apple for an identity the host names,
    // the social enrolment and where the loyalty server's answer routes.
    public class SocialSignInTests
    {
        private static string Fresh(params string[] commands)
        {
            var screen = "";
            // The screen is captured inside the callback and returned after On completes.
            On(Phone.Open(), phone => screen = Run(phone, new[] { "tap SIGN IN" }.Concat(commands).ToArray()));
            return screen;
        }

        [Theory]
        [InlineData("google", "GoogleLoginCommand")]
        [InlineData("facebook", "FacebookLoginCommand")]
        [InlineData("apple", "AppleLoginCommand")]
        public void A_new_identity_enrols_without_a_password_and_then_signs_in_to_Home(string provider, string command)
        {
            // The server's id counter is incremented so each run enrols an e-mail no participant
            // has yet.
            var email = $"{provider}{++Phone.Server.LastId}@example.com";
            On(Phone.Open(), phone =>
            {
                // The first enrolment step comes pre-filled with the identity's first and last
                // name.
                var step1 = Run(phone, "tap SIGN IN", $"identity {provider} {email} Nora Blake", "tap " + command);
                Assert.Contains("Entry First name: Nora", step1);
                Assert.Contains("Entry Last name: Blake", step1);
                var step2 = Run(phone, "pick Birthday 1988-07-09", "toggle Female", "toggle HasAcceptedTermsAndConditions", "tap Next");
                Assert.Contains("Entry Email address: " + email, step2);
                Assert.Contains("== Page Home", Run(phone, "type ZIP code 10001", "type Mobile number 2125550123", "tap Next"));
            });
            // The enrolled participant has no password and exactly one linked social account.
            var p = Phone.Server.ByEmail(email);
            Assert.Null(p.Password);
            Assert.Single(p.SocialAccounts);
            // Signing in again on a new phone with the same identity goes straight to Home.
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
            // With no identity set, the Apple sign-in comes to nothing and the app stays on Login.
            Assert.Contains("== Page Login", Fresh("tap AppleLoginCommand"));
            // The identity is set for Google, but the Facebook button is tapped. The sign-in stays
            // on Login and links no social account to the known member.
            Assert.Contains("== Page Login", Fresh($"identity google {known.Email} Sam Diaz", "tap FacebookLoginCommand"));
            Assert.Empty(known.SocialAccounts);
        }
    }
}
