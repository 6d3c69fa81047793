/*
 * Plays the enrolment as host commands on a fresh phone and checks two things: the screen text
 * each Run returns, and the participant the shared in-process server stores. Step1, Step2 and
 * Password build the command lists, and each test changes their defaults (birthday, confirm
 * e-mail, mobile) to trip one rule or one server refusal. Someone and the server last for the
 * whole run, so every enrolment needs a new last name and e-mail.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Enrollment
{
    // Through the host: JOIN NOW, the two register steps, the password and the confirmation by
    // a texted code or an e-mailed link; then the rules of each step and where the server's refusals lead.
    public class EnrollmentTests
    {
        /// <summary>
        /// Static, so it keeps counting across tests: the first call gives Reyes1, the next Reyes2,
        /// and so on.
        /// </summary>
        private static int _people;

        /// <summary>A name no other enrolment of the run has (the server refuses the same person twice).</summary>
        private static string Someone() => "Reyes" + Interlocked.Increment(ref _people);

        /// <summary>
        /// The first three commands open step 1 from the start screen; the referral test drops them
        /// with Skip(3) because its link already lands there. The default birthday is the DOB the
        /// first test checks on the server.
        /// </summary>
        private static string[] Step1(string last, string birthday = "1988-03-14") => new[]
            { "show", "tap JOIN NOW", "tap Join now", "type First name Dana", "type Last name " + last, "pick Birthday " + birthday, "toggle Female", "toggle HasAcceptedTermsAndConditions", "tap Next" };

        /// <summary>
        /// Confirm defaults to the same e-mail; the default mobile reaches the server as the digits
        /// 2125551234, which the texted code is sent to.
        /// </summary>
        private static string[] Step2(string email, string confirm = null, string mobile = "212-555-1234") => new[]
            { "type Email address " + email, "type Confirm email address " + (confirm ?? email), "type ZIP code 10001", "type Mobile number " + mobile, "tap Next" };

        /// <summary>
        /// Meets every password rule (11 characters, an uppercase letter, a digit and a special
        /// character), so Submit is enabled.
        /// </summary>
        private static readonly string[] Password = { "type Password Abcdefgh1!x", "type Confirm password Abcdefgh1!x", "tap Submit" };

        [Theory]
        [InlineData("Text a code to", "code")]
        [InlineData("Email a link to", "link")]
        public void A_new_person_enrols_confirms_by_code_or_link_and_lands_signed_in(string option, string by) => On(Phone.Open(), phone =>
        {
            var last = Someone();
            var email = last.ToLower() + "@example.com";
            Run(phone, Step1(last));
            Run(phone, Step2(email));
            var confirm = Run(phone, Password);
            Assert.Contains("== Page ConfirmationPage", confirm);
            var p = Phone.Server.ByEmail(email);
            Assert.True(p.PendingConfirmation);

            // Takes the whole label of the radio button that starts with the chosen option, up to
            // the colon before its on or off state, so the toggle names it exactly.
            var choice = Regex.Match(confirm, "RadioButton (" + option + " [^:]*):").Groups[1].Value;
            Run(phone, "toggle " + choice, "tap Send");
            // The message Send produced is the newest in the outbox; it holds the six-digit code
            // or the link.
            var sent = Phone.Server.Outbox.Last();
            var home = by == "code"
                ? Run(phone, "type CodeEntry1 " + Regex.Match(sent, @"code is (\d{6})").Groups[1].Value, "tap Sign in")
                : phone.Run("link " + Regex.Match(sent, @"https://\S+").Value);
            // Proves the route: a code goes to the mobile number, a link to the e-mail address.
            Assert.StartsWith(by == "code" ? "to 2125551234:" : $"to {email}:", sent);
            Assert.Contains("== Page Home", home);
            // p is the server's own record, fetched before confirming, so it shows the flag
            // cleared afterwards.
            Assert.False(p.PendingConfirmation);
            Assert.Equal("1988-03-14", p.Attributes.Single(a => a.Name == "DOB").Data);
        });

        [Fact]
        public void Each_step_shows_its_rule_and_keeps_Next_until_it_is_met() => On(Phone.Open(), phone =>
        {
            // The date 18 years ago plus one day is one day short of the 18th birthday and is
            // refused; the exact date 18 years ago, picked next, passes.
            var young = Run(phone, Step1(Someone(), DateTime.Today.AddYears(-18).AddDays(1).ToString("yyyy-MM-dd")));
            Assert.Contains("Label: Program members must be at least 18 years old.", young);
            Assert.Contains("! Next is disabled", young);

            Assert.Contains("== Page RegisterStep2", Run(phone, "pick Birthday " + DateTime.Today.AddYears(-18).ToString("yyyy-MM-dd"), "tap Next"));
            // The confirmation differs only in its domain.
            var mismatch = Run(phone, Step2("dana@example.com", "dana@example.org"));
            Assert.Contains("Label: Email and Email Confirmation do not match", mismatch);
            Assert.Contains("! Next is disabled", mismatch);

            Run(phone, "type Confirm email address dana@example.com", "tap Next");
            // Ten lowercase letters meet only the length rule, as the three radio buttons show.
            var weak = Run(phone, "type Password abcdefghij", "type Confirm password abcdefghij", "tap Submit");
            Assert.Contains("RadioButton Minimum of 10 characters: on", weak);
            Assert.Contains("RadioButton At least 1 uppercase letter: off", weak);
            Assert.Contains("RadioButton At least 1 special character: off", weak);
            Assert.Contains("! Submit is disabled", weak);
        });

        [Fact]
        public void Refusals_lead_to_the_message_the_form_or_the_error_page() => On(Phone.Open(), phone =>
        {
            // A taken e-mail: the server's message in a popup, on the password page.
            Run(phone, Step1(Someone()));
            // This address must already be registered on the server; the profile tests also use it
            // as a taken address.
            Run(phone, Step2("ann@example.com"));
            var taken = Run(phone, Password);
            Assert.Contains("== Page PasswordPage", taken);
            Assert.Contains("Label: This email address is already registered.", taken);

            // A referral link opens step 1 with its code; a number the app accepts but no US mobile
            // has sends step 2 back with the field's error, and once corrected the enrolment carries the code.
            var last = Someone();
            // ACCEPT dismisses the popup left on the password page before the referral link opens
            // step 1.
            Run(phone, "tap ACCEPT", "link https://www.loyalty.example/refer?refCode=FRIEND42");
            Run(phone, Step1(last).Skip(3).ToArray());
            // A number that passes the app's own check but that the server refuses.
            Run(phone, Step2(last + "@example.com", mobile: "123-456-7890"));
            var phoneError = Run(phone, Password);
            Assert.Contains("== Page RegisterStep2", phoneError);
            Assert.Contains("Label: Please enter a valid US mobile number.", phoneError);
            // The password page keeps its entries, so Submit alone sends the enrolment again.
            Assert.Contains("== Page ConfirmationPage", Run(phone, "type Mobile number 917-555-0199", "tap Next", "tap Submit"));
            Assert.Equal("FRIEND42", Phone.Server.ByEmail(last + "@example.com").Attributes.Single(a => a.Name == "REFERRAL_CODE").Data);

            // The same person again under another e-mail: the enrolment itself is INVALID.
            Run(phone, new[] { "link https://www.loyalty.example/refer?refCode=FRIEND42" }.Concat(Step1(last).Skip(3)).ToArray());
            // Same last name, and so the same person, as the enrolment just made.
            Run(phone, Step2(last + ".again@example.com"));
            Assert.Contains("== Page RegistrationErrorPage", Run(phone, Password));
            // The support button prints a dial request rather than calling; the host marks such
            // lines with >>.
            Assert.Contains(">> Dial: 1-800-555-0100", phone.Run("tap Customer Support"));
            Assert.Contains("== Page Login", phone.Run("tap Return to sign in"));
        });
    }
}
