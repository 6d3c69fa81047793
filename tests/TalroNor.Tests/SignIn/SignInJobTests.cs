/*
 * Drives sign-in through a host phone: by password with remember-me or a fingerprint, by a texted
 * code or an e-mailed link, by a reset link, and through pending terms or a profile check. It also
 * covers links opened before sign-in. Link pulls a URL out of the mail the shared server recorded,
 * which lets the tests follow e-mailed links. Several tests use a second phone or a reopened one,
 * to check what carries over between sessions and what is asked only once.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using TalroNor.Backend;
using TalroNor.Host;
using Xamarin.Essentials;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.SignIn
{
    // Through the host: sign-in with a password (remember-me,
    // biometrics), the terms and the profile check it may lead to, sign-in by a code or an e-mailed
    // link, a new password from a reset link, and the links that lead on after sign-in.
    public class SignInJobTests
    {
        /// <summary>
        /// The code takes the last outbox entry addressed to the participant that mentions the
        /// path. The first https URL up to whitespace is returned from it.
        /// </summary>
        private static string Link(Participant p, string path) => Regex.Match(Phone.Server.Outbox.Last(o => o.StartsWith("to " + p.Email) && o.Contains(path)), @"https://\S+").Value;

        [Fact]
        public void Password_sign_in_checks_the_fields_and_the_password_and_remember_me_fills_the_email_next_time()
        {
            var p = Member();
            var phone = Phone.Open();
            On(phone, _ =>
            {
                phone.Run("tap SIGN IN");
                // Submitting with both fields empty gives the field message, not the
                // incorrect-credentials alert.
                Assert.Contains("Label: Please enter your email address and password.", phone.Run("tap Submit"));
                var wrong = Run(phone, "type Email Address " + p.Email, "type Password Wrong#20245", "tap Submit");
                Assert.Contains("== Dialog \"Alert\": The email address or password you entered is incorrect.", wrong);
                // The alert is dismissed, and "Remember me" is switched on before the successful
                // sign-in so it applies to it.
                Assert.Contains("== Page Login", Run(phone, "answer OK", "toggle Remember me"));
                Assert.Contains("== Page Home", SignInAs(phone, p));
                // Exactly one push device is registered for the participant after signing in.
                Assert.Single(Phone.Server.PushDevices, d => d.UserId == p.PaxId.ToString());
            });
            // On the reopened phone, the remembered e-mail is already in the Login field.
            On(Reopen(phone), again => Assert.Contains("Entry Email Address: " + p.Email, again.Run("tap SIGN IN")));
        }

        [Fact]
        public void Pending_terms_show_the_popup_and_accepting_them_enrols_and_lands_on_Home() => On(Phone.Open(), phone =>
        {
            var p = Member(m => m.PendingTerms.Add(2));
            Assert.Contains("== Popup TermsAndConditions", SignInAs(phone, p, "tap SIGN IN"));
            // ACCEPT stays disabled until the terms checkbox is toggled.
            Assert.Contains("! ACCEPT is disabled", phone.Run("tap ACCEPT"));
            Assert.Contains("== Page Home", Run(phone, "toggle termsChk", "tap ACCEPT"));
            Assert.Empty(p.PendingTerms);
            // Accepting clears the pending terms on the server and sets the enrolment date.
            Assert.NotNull(p.EnrollDate);
        });

        [Fact]
        public void The_profile_check_shows_field_errors_saves_and_is_not_asked_again() => On(Phone.Open(), phone =>
        {
            var p = Member(m =>
            {
                m.VerifyProfile = true;
                m.Addresses.Add(new JsonObject { ["addressId"] = 1, ["zip"] = "10001", ["addressTypeCode"] = "HOME" });
                m.Attributes.Add(new ProfileAttribute { Id = 2, OwnerId = m.PaxId, Name = "DOB", Data = "1985-04-12", Date = "1985-04-12T00:00:00.000Z" });
            });
            var check = SignInAs(phone, p, "tap SIGN IN");
            Assert.Contains("== Page OneTimeVerificationContent", check);
            Assert.Contains("Entry ZIP code: 10001", check);
            // "941" has only three characters, below the five the field requires.
            Assert.Contains("Label: A minimum of 5 characters required", phone.Run("type ZIP code 941"));
            Assert.Contains("Label: Your profile is up to date.", Run(phone, "type ZIP code 94110", "tap Confirm"));
            Assert.Contains("== Page Home", phone.Run("tap CLOSE"));
            // The server's address record holds the new ZIP and has a PROFILE_VERIFIED attribute.
            Assert.Equal("94110", (string)p.Addresses[0]["zip"]);
            Assert.Contains(p.Attributes, a => a.Name == "PROFILE_VERIFIED");
            // A sign-in on another phone goes straight to Home, so the check is not asked again.
            On(Phone.Open(), again => Assert.Contains("== Page Home", SignInAs(again, p, "tap SIGN IN")));
        });

        [Fact]
        public void With_biometrics_on_a_recognised_finger_signs_in_and_another_does_not()
        {
            var p = Member();
            var phone = Phone.Open();
            On(phone, _ => Assert.Contains("== Page Home", SignInAs(phone, p, "tap SIGN IN", "toggle Enable Fingerprint")));
            var denied = Reopen(phone);
            // "finger no" makes the next fingerprint prompt fail, so the sign-in ends in a failure
            // dialog.
            On(denied, _ => Assert.Contains("== Dialog \"Authentication failed\"", Run(denied, "finger no", "tap SIGN IN")));
            // The accepted run reopens the denied phone, so the fingerprint setting made on the
            // first phone is still in effect.
            var accepted = Reopen(denied);
            On(accepted, _ => Assert.Contains("== Page Home", Run(accepted, "finger yes", "tap SIGN IN")));
        }

        [Fact]
        public void Without_a_password_a_texted_code_or_an_emailed_link_signs_in_once()
        {
            var p = Member();
            string Methods(HostApp phone)
            {
                // The helper first checks that an unknown e-mail is rejected, then submits the
                // member's e-mail and returns the screen that offers the sign-in methods.
                Run(phone, "tap SIGN IN", "tap Sign in without a password");
                Assert.Contains("Label: We couldn't find an account with that email address.", Run(phone, "type Email address nobody@example.com", "tap Submit"));
                return Run(phone, "type Email address " + p.Email, "tap Submit");
            }
            // The radio button whose label starts with the option text is found, and its full
            // label (up to the colon) is used in the toggle command.
            string Pick(string screen, string option) => "toggle " + Regex.Match(screen, "RadioButton (" + option + "[^:]*):").Groups[1].Value;

            On(Phone.Open(), phone =>
            {
                Run(phone, Pick(Methods(phone), "Text a code"), "tap Send");
                // Six zeros fill the six code boxes, and that code is rejected.
                Run(phone, Enumerable.Range(1, 6).Select(i => $"type CodeEntry{i} 0").ToArray());
                Assert.Contains("Label: Please enter a valid code.", phone.Run("tap Sign in"));
                // The code is taken from the latest message containing "code is".
                var code = Regex.Match(Phone.Server.Outbox.Last(o => o.Contains("code is")), @"code is (\d{6})").Groups[1].Value;
                // ACCEPT is tapped before the six digits are typed one per box.
                Run(phone, new[] { "tap ACCEPT" }.Concat(code.Select((c, i) => $"type CodeEntry{i + 1} {c}")).ToArray());
                Assert.Contains("== Page Home", phone.Run("tap Sign in"));
                // Signed in, the device and the participant are registered for push.
                var device = Phone.Server.PushDevices.Single(d => d.UserId == p.PaxId.ToString());
                // The registered device's hardware id matches the push library's. Its push token
                // was stored under both PushToken and PushTokenUser.
                Assert.Equal((device.Hwid, device.PushToken, device.PushToken), (Pushwoosh.PushManager.Instance.HardwareId, SecureStorage.GetAsync("PushToken").Result, SecureStorage.GetAsync("PushTokenUser").Result));
            });
            On(Phone.Open(), phone =>
            {
                Directory.CreateDirectory(Path.Combine(phone.DeviceFolder, "host"));
                // A remote-config file in the device folder sets the rate trigger to 1. The rating
                // prompt then appears after this first successful sign-in (checked below).
                File.WriteAllText(Path.Combine(phone.DeviceFolder, "host", "remote-config"), "rate__min_successful_login_n_times_trigger 1");
                Assert.Contains("== Page ConfirmationByEmailPage", Run(phone, Pick(Methods(phone), "Email a link"), "tap Send"));
                var link = Link(p, "/confirm-email");
                // A link cut short of its tvid is ignored, and the app stays where it was.
                var cut = phone.Run("link " + link.Replace("&tvid=", "&x="));
                Assert.Contains("== Page ConfirmationByEmailPage", cut);
                Assert.DoesNotContain("crashed", cut);
                var home = phone.Run("link " + link);
                Assert.Contains("== Page Home", home);
                Assert.Contains(">> Rate: ", home);
                // The link used a second time is reported as timed out, so it signs in only once.
                Assert.Contains("Label: It looks like your link has timed out.", phone.Run("link " + link));
            });
        }

        [Fact]
        public void A_forgotten_password_is_set_from_the_emailed_link_which_then_has_expired() => On(Phone.Open(), phone =>
        {
            var p = Member();
            // Submitting with no e-mail gives the invalid-address message.
            Assert.Contains("Label: Please enter a valid email address.", Run(phone, "tap SIGN IN", "tap Forgot your password?", "tap Submit"));
            Assert.Contains("== Page ForgotPasswordResult", Run(phone, "type Email address " + p.Email, "tap Submit"));
            var link = Link(p, "/forgot-password");
            Assert.Contains("== Page PasswordPage", phone.Run("link " + link));
            Assert.Contains("== Page Home", Run(phone, "type Password Brand#New2025", "type Confirm password Brand#New2025", "tap Submit"));
            Assert.Equal("Brand#New2025", p.Password);
            // Once used to set the password, the reset link is reported as timed out.
            Assert.Contains("Label: It looks like your link has timed out.", phone.Run("link " + link));
            // An unknown e-mail on another phone still reaches the same result page.
            On(Phone.Open(), other => Assert.Contains("== Page ForgotPasswordResult", Run(other, "tap SIGN IN", "tap Forgot your password?", "type Email address nobody@example.com", "tap Submit")));
        });

        [Theory]
        [InlineData("dashboard", "ActivitySummary")]
        [InlineData("offer/$41/", "OfferDetails")]
        public void A_link_opens_its_page_after_sign_in(string path, string page) => On(Phone.Open(), phone =>
        {
            // Before sign-in, a link lands on Login. The requested page opens once sign-in
            // completes.
            Assert.Contains("== Page Login", phone.Run("link https://www.loyalty.example/" + path));
            Assert.Contains("== Page " + page, SignInAs(phone, Member()));
        });
    }
}
