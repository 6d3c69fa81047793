/*
 * Acceptance tests that drive the whole app through a host: Phone.Open starts one, and Run sends
 * it a text command such as "tap", "select" or "type" and returns the screen as text lines such as
 * "Label: ", "Item: ", "== Page " and ">> Open: ", which the assertions match. Each test signs in
 * a fresh member made by Member and stops the host in a finally block, so a failed assertion does
 * not leave it running. Reopen gives a new launch, which the rate test counts. In the inbox test,
 * Post and the backend's PushMessages list check the messages from the server side.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Prism.Ioc;
using TalroNor.Backend;
using TalroNor.Host;
using Xamarin.Essentials;
using Xunit;
using ZalteRio.Exceptions;
using ZalteRio.Interfaces;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Content
{
    // Through the host: the push inbox, the content pages, the rate prompt and
    // the version check.
    public class ContentJobTests
    {
        /// <summary>
        /// Shared by every Post call. Post writes its JSON by interpolation, so a null link becomes
        /// the bare JSON null and any other link is quoted. .Result blocks until the backend
        /// replies, and EnsureSuccessStatusCode fails the test if the campaign post is refused.
        /// </summary>
        private static readonly HttpClient Web = new HttpClient();

        /// <summary>A message to the participant, as a campaign sends one.</summary>
        private static void Post(HostApp phone, Participant p, string title, string link = null)
            => Web.PostAsync(phone.BackendUrl + "/pushwoosh/campaign", new StringContent(
                $"{{\"email\":\"{p.Email}\",\"title\":\"{title}\",\"text\":\"{title} text\",\"link\":{(link == null ? "null" : $"\"{link}\"")}}}",
                Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();

        /// <summary>
        /// Keeps only the "Item: " lines, in screen order, joined by newlines: "Label: Inbox\nItem:
        /// A\nItem: B" gives "Item: A\nItem: B". A screen with no items gives the empty string,
        /// which still splits into one element.
        /// </summary>
        private static string Items(string screen) => string.Join("\n", screen.Split('\n').Where(l => l.StartsWith("Item: ")));

        /// <summary>
        /// Both messages are posted before the first sign-in, so the menu badge shows 2. The later
        /// post, Spring offer, is listed first, and each row has its unread dot. Tapping Spring
        /// offer drops the count to 1. New terms carries a link, so tapping it opens the terms
        /// page, which is looked for in the tap output or the show that follows. After closing, the
        /// count is 0, and Delete removes Spring offer, the first row. The backend then holds
        /// statuses 3 and 2 for this member's two messages, highest Order first.
        /// </summary>
        [Fact]
        public void A_posted_message_shows_unread_in_the_inbox_reading_clears_the_badge_and_a_deleted_one_stays_hidden()
        {
            var p = Member();
            var phone = Phone.Open();
            try
            {
                Post(phone, p, "New terms", "https://www.loyalty.example/terms-and-conditions");
                Post(phone, p, "Spring offer");
                SignInAs(phone, p, "tap SIGN IN");
                Assert.Contains("Item: Inbox | 2", phone.Run("tap ToggleMenuCommand"));
                var inbox = phone.Run("select Inbox");
                Assert.Contains("Label: Inbox\nLabel: 2\nItem: ● | Spring offer | Spring offer text | Delete\nItem: ● | New terms |", inbox);
                Assert.Contains("Label: 1\nItem: Spring offer |", phone.Run("tap Spring offer"));
                Assert.Contains("Label: 1. Eligibility", phone.Run("tap New terms") + phone.Run("show"));
                Assert.Contains("Label: 0\nItem: Spring offer", phone.Run("tap CloseViewCommand"));
                Assert.Equal("Item: New terms | New terms text | Delete", Items(phone.Run("tap Delete")));
                Assert.Equal(new[] { 3, 2 }, Phone.Server.PushMessages.Where(m => m.UserId == p.PaxId.ToString()).OrderByDescending(m => m.Order).Select(m => m.Status));

                // After a new launch and sign-in nothing is unread, so the menu row has no count,
                // and the deleted message stays out of the inbox.
                phone = Reopen(phone);
                SignInAs(phone, p, "tap SIGN IN");
                Assert.Contains("Item: Inbox\n", phone.Run("tap ToggleMenuCommand"));
                Assert.Equal("Item: New terms | New terms text | Delete", Items(phone.Run("select Inbox")));
            }
            finally { phone.Stop(); }
        }

        /// <summary>
        /// Open toggles the menu, selects the named entry and returns the full screen from show.
        /// FAQ lists eight items, and typing "certificate" in its search entry leaves the two
        /// questions that contain the word. Links on the safety and prescribing pages show up as
        /// "&gt;&gt; Open: " lines instead of pages, and Single checks that the PDF is opened
        /// exactly once. The member sees the member terms without the practices' section. Legal and
        /// Contact Us load web pages whose query hides the header and footer.
        /// </summary>
        [Fact]
        public void Each_content_page_of_the_menu_shows_its_entries_and_the_FAQ_search_narrows_the_list()
        {
            var phone = Phone.Open();
            try
            {
                SignInAs(phone, Member(), "tap SIGN IN");
                string Open(string item) { phone.Run("tap ToggleMenuCommand"); phone.Run("select " + item); return phone.Run("show"); }

                Assert.Equal(8, Items(Open("FAQ")).Split('\n').Length);
                Assert.Equal("Item: How do I redeem a certificate?\nItem: Can I buy certificates?", Items(phone.Run("type SearchEntry certificate")));
                Assert.Contains("Item: Can I buy certificates? | Yes.", phone.Run("tap Can I buy certificates?"));
                phone.Run("tap CloseViewCommand");

                Assert.Contains("Label: Treatment B is a prescription injectable.", Open("Important Safety Information"));
                Assert.Contains(">> Open: https://www.pharma.example/prescribing-information", phone.Run("tap full prescribing information"));
                Assert.Contains(">> Open: https://www.pharma.example/medication-guide", phone.Run("tap Medication Guide"));
                phone.Run("tap CloseView");

                Assert.Equal("Item: Treatment A Prescribing Information\nItem: Treatment B Prescribing Information\nItem: Treatment C Prescribing Information", Items(Open("Prescribing Information")));
                var pdf = phone.Run("select Treatment B");
                Assert.Single(pdf.Split('\n'), l => l.StartsWith(">> Open: https://www.pharma.example/pi/treatment-b.pdf"));
                phone.Run("tap Back");

                var terms = Open("Terms and Conditions");
                Assert.Contains("Label: Members must be 18 or older and live in the United States.", terms);
                Assert.DoesNotContain("Practices agree", terms);
                phone.Run("tap CloseViewCommand");

                Assert.Contains("Web: https://www.pharma.example/us/legal?hide=header,footer", Open("Legal"));
                phone.Run("tap Back");
                Assert.Contains("Web: https://loyalty.example/contact?hide=header,footer", Open("Contact Us"));
            }
            finally { phone.Stop(); }
        }

        /// <summary>
        /// The cards are checked by where each title appears in the screen text, and each must come
        /// before the next. hiw is passed as the message, so a failure prints the screen. The
        /// button switches to the Specialist tab.
        /// </summary>
        [Fact]
        public void How_it_works_shows_its_cards_in_order_and_its_button_opens_the_specialist_tab()
        {
            var phone = Phone.Open();
            try
            {
                SignInAs(phone, Member(), "tap SIGN IN");
                var hiw = Run(phone, "tap ToggleMenuCommand", "select How the Program Works");
                Assert.True(hiw.IndexOf("Join the program") < hiw.IndexOf("Earn points") && hiw.IndexOf("Earn points") < hiw.IndexOf("Redeem rewards"), hiw);
                Assert.Contains("== Page Specialist", phone.Run("tap FIND YOUR SPECIALIST"));
            }
            finally { phone.Stop(); }
        }

        /// <summary>
        /// The remote-config file in the device's host folder sets a login trigger of 2 and, in the
        /// second case, an app-open trigger of 5. The folder may not exist yet, so it is created
        /// first. Each of the three passes is a launch plus a sign-in, and a "&gt;&gt; Rate: " line
        /// marks the prompt. With no open trigger the prompt comes on the second sign-in only,
        /// which gives false, true, false. With 5 opens required, three launches never reach it, so
        /// all three stay false.
        /// </summary>
        [Theory]
        [InlineData(null, true)]
        [InlineData("5", false)]
        public void The_rate_prompt_appears_on_the_sign_in_count_the_remote_config_sets_once_the_app_opens_are_reached(string opens, bool prompted)
        {
            var p = Member();
            var phone = Phone.Open();
            try
            {
                Directory.CreateDirectory(Path.Combine(phone.DeviceFolder, "host"));
                File.WriteAllText(Path.Combine(phone.DeviceFolder, "host", "remote-config"),
                    "rate__min_successful_login_n_times_trigger 2\n" + (opens == null ? "" : "rate__app_opened_n_times_trigger " + opens));
                var rated = new bool[3];
                for (var i = 0; i < 3; i++)
                {
                    if (i > 0) phone = Reopen(phone);
                    rated[i] = SignInAs(phone, p, "tap SIGN IN").Contains(">> Rate: ");
                }
                Assert.Equal(new[] { false, prompted, false }, rated);
            }
            finally { phone.Stop(); }
        }

        /// <summary>
        /// The app's own version is valid and not critical, and "0.9.0" is invalid and critical.
        /// "latest" is not a version and the call fails. .Result wraps the failure in an
        /// AggregateException, so ThrowsAny catches that and GetBaseException unwraps the
        /// HttpServerException inside.
        /// </summary>
        [Fact]
        public void The_version_check_tells_an_older_version_is_not_valid_and_one_below_the_minimum_critical()
        {
            var phone = Phone.Open();
            try
            {
                var versions = phone.App.Container.Resolve<INonAuthentication>();
                var current = versions.ValidateApplicationUpdate(AppInfo.VersionString).Result;
                var old = versions.ValidateApplicationUpdate("0.9.0").Result;
                Assert.Equal((true, false, false, true), (current.isValid, current.isCritical, old.isValid, old.isCritical));
                Assert.IsType<HttpServerException>(Assert.ThrowsAny<System.Exception>(() => versions.ValidateApplicationUpdate("latest").Result).GetBaseException());
            }
            finally { phone.Stop(); }
        }
    }
}
