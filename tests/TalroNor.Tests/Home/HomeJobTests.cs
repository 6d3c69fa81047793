/*
 * Drives the app through a host phone with text commands ("tap", "select", "pick") and checks the
 * screen text each command returns. It covers the home dashboard, redeeming points, the menu, tabs
 * and header, and signing out. Member seeds a participant's bonuses and server-issued
 * certificates. Counters reduces a screen to its dashboard figures, so one string comparison
 * checks six counters at once. Each test opens its own phone and stops it in a finally block,
 * while the server behind Phone.Server is shared across tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroNor.Backend;
using TalroNorSQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static TalroNor.Tests.Steps;
using MenuItem = TalroNor.CORE.Models.HamburguerMenu.MenuItem;

namespace TalroNor.Tests.Home
{
    // Through the host: the menu, tabs and header; the home dashboard;
    // redeeming points; signing out. The menu's content pages and inbox are the Content tests'.
    public class HomeJobTests
    {
        /// <summary>A new participant with the points (earned today; toExpire of them earned a year
        /// ago, so due within 30 days) and the certificates (amount, days to expiry) given.</summary>
        private static Participant Member(int points, int toExpire = 0, params (double amount, int days)[] certificates) => Steps.Member(p =>
        {
            p.RewardsSeeded = true;
            // Only the remainder is dated today. With Member(1200, 200) that is 1000 points today
            // and 200 in the older bonus, for a balance of 1,200.
            p.Bonuses.Add(new Bonus { Date = DateTime.Today, Amount = points - toExpire });
            // The date is 360 days back, five days short of a year, which puts these points in the
            // dashboard's "to expire" figure.
            p.Bonuses.Add(new Bonus { Date = DateTime.Today.AddDays(-360), Amount = toExpire });
            // Each pair becomes a certificate issued on the server that expires the given number
            // of days from today. For example, (25, 30) expires in 30 days and (50, 31) in 31.
            foreach (var (amount, days) in certificates)
                Phone.Server.Issue(p, new Certificate { CategoryCode = "REWARD", Name = "Reward", Amount = amount, Type = "REWARD", IssuedDate = DateTime.Today, ExpirationDate = DateTime.Today.AddDays(days) });
        });

        /// <summary>The dashboard's figures: points and to expire, certificates and expiring, amounts and expiring.</summary>
        private static string Counters(string screen) => string.Join(" ", screen.Split('\n').SkipWhile(l => l != "Label: Your points").TakeWhile(l => !l.StartsWith("Picker"))
            .Select(l => l.Substring(l.IndexOf(' ') + 1)).Where(t => t.Length > 0 && (char.IsDigit(t[0]) || t[0] == '$')));

        [Fact]
        public void The_home_shows_the_balance_the_counters_and_the_first_offers()
        {
            var phone = Phone.Open();
            try
            {
                var home = SignInAs(phone, Member(1200, 200, (25, 30), (50, 31)), "tap SIGN IN");
                Assert.Contains("== Page Home", home);
                // Counters takes the lines from "Label: Your points" up to the first Picker and
                // drops each line's leading element kind. It keeps only the texts that start with
                // a digit or "$". The figures are points 1,200, to expire 200, 2 certificates, 1
                // expiring, $75 in total (25 + 50) and $25 expiring. The 30-day certificate counts
                // as expiring and the 31-day one does not.
                Assert.Equal("1,200 200 2 1 $75 $25", Counters(home));
                Assert.Contains("Picker homePickerPoints: 1,200 points", home);
                // Counts the image lines between the "Offers" label and the first "Label: Please"
                // line, so the home lists exactly three offer tiles.
                Assert.Equal(3, home.Split('\n').SkipWhile(l => l != "Label: Offers").TakeWhile(l => !l.StartsWith("Label: Please")).Count(l => l.StartsWith("Image: ")));
                Assert.Contains("== Page OfferDetails", phone.Run("tap OfferSelectCommand"));
                phone.Run("back");
                // The rewards view opened from the home repeats the same six figures.
                Assert.Equal("1,200 200 2 1 $75 $25", Counters(phone.Run("tap View rewards")));
                Assert.Contains("== Page Rewards", phone.Run("show"));
                Assert.Contains("== Page AvailableCetificates", phone.Run("tap Available Savings"));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Redeeming_points_issues_a_certificate_and_more_than_the_balance_is_refused()
        {
            var phone = Phone.Open();
            var p = Member(1200, 200, (25, 10));
            try
            {
                SignInAs(phone, p, "tap SIGN IN");
                // Picking a redemption option only asks for confirmation; nothing is issued yet.
                Assert.Contains("Label: REDEEM 250 POINTS FOR A $25 REWARD?", phone.Run("pick homePickerPoints 250 points = $25 reward"));
                // Declining leaves the balance at 1,200 and the participant with just the one
                // seeded certificate.
                Assert.Contains("Picker homePickerPoints: 1,200 points", phone.Run("tap NO, SAVE THEM"));
                Assert.Single(p.Certificates);

                phone.Run("pick homePickerPoints 250 points = $25 reward");
                var done = phone.Run("tap YES, REDEEM POINTS");
                Assert.Contains("Label: SUCCESS", done);
                // The balance drops to 950 (1,200 − 250) and "to expire" stays at 200. The new $25
                // certificate makes 2 certificates and $50 in total. Only the seeded 10-day one is
                // expiring, so the expiring figures stay at 1 and $25.
                Assert.Equal("950 200 2 1 $50 $25", Counters(done));
                var issued = p.Certificates.Last();
                // The newest server certificate records the amount, the points spent and the
                // REWARD category.
                Assert.Equal((25d, 250, "REWARD"), (issued.Amount, issued.PointsRedeemed, issued.CategoryCode));
                var rewards = phone.Run("tap View rewards");
                Assert.Contains(">> Rate: ", rewards);
                // The rewards list shows the issued certificate's code as the server assigned it.
                Assert.Contains("Item: $25 | Code | " + issued.Code, rewards);

                phone.Run("tap CloseViewCommand");
                // The 1,000-point option exceeds the 950 left, so the redemption must be refused.
                phone.Run("pick homePickerPoints 1,000 points = $100 reward");
                var refused = phone.Run("tap YES, REDEEM POINTS");
                Assert.Contains("Label: You don't have enough points for this certificate.", refused);
                // After the refusal the counters and the certificate count (still 2) are
                // unchanged.
                Assert.Equal("950 200 2 1 $50 $25", Counters(refused));
                Assert.Equal(2, p.Certificates.Count);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void The_menu_tabs_and_header_open_their_pages_and_the_menu_follows_the_tab()
        {
            var phone = Phone.Open();
            try
            {
                var p = Member(0);
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // The server is shared by every test, so it is locked while the list is changed.
                // The message expires 86400 seconds (one day) after now, so it is still current
                // for the inbox badge.
                lock (Phone.Server) Phone.Server.PushMessages.Add(new PushMessage { Code = "m" + p.PaxId, UserId = p.PaxId.ToString(), Text = "Hi", SendDate = now, Expires = now + 86400, Hash = "h" });
                SignInAs(phone, p, "tap SIGN IN");
                // A single cart row with quantity 2 is what the menu's "Buy Certificates | 2"
                // badge reflects.
                Insert.SavePurchaseCert(new TalroNor.SQLite.Tables.PurchaseCertCart { Amount = 25, Quantity = 2 });
                var menu = phone.Run("tap ToggleMenuCommand");
                Assert.Contains("Item: Buy Certificates | 2", menu);
                Assert.Contains("Item: Inbox | 1", menu);
                Assert.Contains("Label: Version: ", menu);
                // The Home header shows the profile picture followed by a label "1".
                Assert.Contains("profile-picture?size=70\nLabel: 1\n", phone.Run("select Home"));
                // The menu is toggled open before each selection. The list ends on Home, so the
                // tab checks below start from the home page.
                foreach (var (item, page) in new[] { ("Offers", "Offers"), ("Rewards", "Rewards"), ("Specialist", "Specialist"), ("Gallery", "GalleryPage"),
                             ("Profile", "ProfilePage"), ("Buy Certificates", "PurchaseCertsPage"), ("Home", "Home") })
                {
                    phone.Run("tap ToggleMenuCommand");
                    Assert.Contains("== Page " + page, phone.Run("select " + item));
                }

                foreach (var (tab, page) in new[] { ("Offers", "Offers"), ("Rewards", "Rewards"), ("Specialist", "Specialist"), ("Gallery", "GalleryPage"), ("Home", "Home") })
                    Assert.Contains("== Page " + page, phone.Run($"tap NavTo{tab}Command"));
                phone.Run("tap NavToRewardsCommand");
                List<MenuItem> items = null;
                // The flyout's menu list is read on the UI thread. The code takes the first
                // ListView inside the flyout's first StackLayout and copies its items so they can
                // be checked off-thread.
                phone.Ui.Invoke(() => items = ((IEnumerable<MenuItem>)((FlyoutPage)Application.Current.MainPage).Flyout.LogicalChildren.OfType<StackLayout>().First().Children.OfType<ListView>().First().ItemsSource).ToList());
                // After the Rewards tab, exactly one menu item is selected and it is Rewards, so
                // the menu follows the tab.
                Assert.Equal("Rewards", items.Single(i => i.IsSelected).Key);

                Assert.Contains("== Page ISIPage", phone.Run("tap ShowISICommand"));
                phone.Run("tap CloseView");
                Assert.Contains("== Page Specialist", phone.Run("tap GoToFindMySpecialistCommand"));
                phone.Run("tap NavToHomeCommand");
                Assert.Contains("== Page ProfilePage", phone.Run("tap GoToMyProfileCommand"));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Signing_out_clears_the_session_and_the_next_sign_in_starts_clean()
        {
            var phone = Phone.Open();
            try
            {
                // The figures are 1,000 points, 0 to expire, 1 certificate, 0 expiring, $25 and $0
                // expiring. A certificate expiring in 90 days is outside the expiring window.
                Assert.Equal("1,000 0 1 0 $25 $0", Counters(SignInAs(phone, Member(1000, 0, (25, 90)), "tap SIGN IN")));
                Insert.SavePurchaseCert(new TalroNor.SQLite.Tables.PurchaseCertCart { Amount = 25, Quantity = 1 });
                // The token is read before signing out so the server's token table can be checked
                // for it afterwards.
                var token = SecureStorage.GetAsync("authToken").Result;
                phone.Run("tap ToggleMenuCommand");
                Assert.Contains("== Page Login", phone.Run("select Sign Out"));
                Assert.Null(SecureStorage.GetAsync("authToken").Result);
                Assert.False(Phone.Server.Tokens.ContainsKey(token));
                // Signing out also empties the local purchase cart saved above.
                Assert.Empty(SelectFrom.GetAllPurchaseCerts());

                var next = SignInAs(phone, Member(0));
                // A different member signs in on the same phone and sees all-zero figures, with
                // nothing carried over from the previous session.
                Assert.Equal("0 0 0 0 $0 $0", Counters(next));
                // The page embeds the new session token as a jwt query value.
                Assert.Contains("?jwt=" + SecureStorage.GetAsync("authToken").Result, next);
            }
            finally { phone.Stop(); }
        }
    }
}
