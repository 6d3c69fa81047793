/*
 * Tests drive the app through a HostApp with text commands such as "show", "tap" and "pick", and
 * check the screen text each command returns. Each test first creates a participant in the shared
 * Phone.Server store and opens the app signed in on a page. The tests then filter screen lines by
 * prefix with Lines and, for checkout, resolve the web view's address with a real HTTP request
 * through Browse. The last test calls ActivitySummaryService.ProcessResponse directly on
 * hand-built responses, without the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using TalroNor.Backend;
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using TalroNor.CORE.Models.MyRewards.ActivitySummary;
using TalroNor.Host;
using Xamarin.Forms;
using Xunit;
using static TalroNor.Tests.Steps;
using ZalteRio.Commons;

namespace TalroNor.Tests.Rewards
{
    // Through the host: the activity summary, my certificates, buying certificates.
    public class RewardsJobTests
    {
        /// <summary>The app on the given page of a new participant with the e-mail given (the seeds
        /// of rewards.json and treatments.json are by e-mail).</summary>
        private static (HostApp phone, Participant p) Open(string email, string path)
        {
            // A null email keeps the address Member generates, so the participant matches no
            // seeded rewards or treatments and starts with empty activity and an empty cart.
            var p = Member(m => m.Email = email ?? m.Email);
            return (OpenAt(p, path), p);
        }

        /// <summary>
        /// Keeps only the screen lines that begin with the prefix, so "Group: " yields the summary
        /// headers and "Item: " yields the detail rows, in screen order.
        /// </summary>
        private static string[] Lines(string screen, string start) => screen.Split('\n').Where(l => l.StartsWith(start)).ToArray();

        /// <summary>
        /// Uses the yyyy-MM-dd form that the "pick" command takes for date pickers, while the
        /// screens themselves show MM/dd/yyyy.
        /// </summary>
        private static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        /// <summary>
        /// One client is shared by every test, both to follow the checkout redirects and to post
        /// the billing "paid" call.
        /// </summary>
        private static readonly HttpClient Web = new HttpClient();

        /// <summary>What the web view does with the checkout page: it loads it, following where the
        /// page sends it, and tells the page the address it ends on.</summary>
        private static (string url, string screen) Browse(HostApp phone)
        {
            WebView view = null;
            // The web view is read on the UI thread and taken as the first one in the top layer;
            // First throws if checkout shows no web view.
            phone.Ui.Invoke(() => view = phone.Screen.Elements(phone.Screen.TopLayer()).OfType<WebView>().First());
            // HttpClient follows redirects by default, and RequestMessage.RequestUri then holds
            // the address the chain ends on, not the one requested.
            var url = Web.GetAsync(((UrlWebViewSource)view.Source).Url).Result.RequestMessage.RequestUri.ToString();
            // Raises Navigating as a real web view would, so the app's handler sees the final
            // address and decides whether to leave the checkout page.
            phone.Ui.Invoke(() => ((IWebViewController)view).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, view.Source, url)));
            // Waits for that navigation to settle before the screen is read.
            phone.Ui.WaitIdle();
            return (url, phone.Run("show"));
        }

        [Fact]
        public void The_activity_summary_lists_the_range_and_a_treatment_shows_its_products_and_points()
        {
            var (phone, _) = Open("ann@example.com", "/ActivitySummary");
            // Stopping in finally shuts the phone down even when an assertion fails.
            try
            {
                var year = Lines(phone.Run("show"), "Group: ");
                // The expected headers are visits 30 and 150 days ago, newest first.
                Assert.Equal(new[] { "Group: " + DateTime.Today.AddDays(-30).ToString("MM/dd/yyyy") + " | Office Visit", "Group: " + DateTime.Today.AddDays(-150).ToString("MM/dd/yyyy") + " | Office Visit" }, year);

                // Tapping a header's date opens its detail, which must hold exactly one item row.
                var detail = Lines(phone.Run("tap " + DateTime.Today.AddDays(-30).ToString("MM/dd/yyyy")), "Item: ").Single();
                Assert.StartsWith("Item: Harbor Aesthetics | Fenvenor Treatment | 500 Points Earned | Fenvenor 50 Units - QTY 50 - Treatment Injector: Nora Quill | Expires ", detail);
                Assert.Contains("| Promotions | $20 Certificate Earned | Spring Refresh |", detail);

                // A start date 60 days back drops the visit from 150 days ago, so one group
                // remains.
                Assert.Single(Lines(phone.Run("pick StartDatePckr " + Day(60)), "Group: "));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Bonuses_redemptions_and_purchases_are_activity_of_their_own()
        {
            var (phone, _) = Open("ted@example.com", "/ActivitySummary");
            try
            {
                var headers = Lines(phone.Run("show"), "Group: ");
                // Split(" | ")[1] takes the activity type that follows the date in each header.
                Assert.Equal(new[] { "Points Redeemed", "Bonus Points Earned", "Points Redeemed", "Bonus Points Earned" }, headers.Select(h => h.Split(" | ")[1]));
                Assert.Matches(@"^Item: 250 Points Redeemed \| \$25 Reward Certificate \| Code: REW\d{6}$", Lines(phone.Run("tap " + DateTime.Today.AddDays(-40).ToString("MM/dd/yyyy")), "Item: ").Single());
                // A bonus from 60 days ago expires one year after that date.
                Assert.Contains("Item: 300 Points Earned | Profile completed | Expires " + DateTime.Today.AddDays(-60).AddYears(1).ToString("MM/dd/yyyy"), phone.Run("tap " + DateTime.Today.AddDays(-60).ToString("MM/dd/yyyy")));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void My_certificates_show_in_their_tab_with_their_expiry()
        {
            var (phone, _) = Open("ted@example.com", "/AvailableCetificates");
            try
            {
                var available = Lines(phone.Run("show"), "Item: ");
                Assert.Equal(2, available.Length);
                // The first of the two certificates expires 140 days ahead, shown with a two-digit
                // year; its slashes are escaped for the pattern.
                Assert.Matches(@"^Item: \$25 \| Code \| REW\d{6} \| REWARD CERTIFICATE \| Expires " + DateTime.Today.AddDays(140).ToString("MM/dd/yy").Replace("/", @"\/") + "$", available[0]);
                Assert.Empty(Lines(phone.Run("tap PURCHASED"), "Item: "));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void A_checkout_completes_only_once_billing_says_it_was_paid()
        {
            // The purchase page sits inside CustomNavigationPage so that later pages can be pushed
            // over it.
            var (phone, p) = Open(null, "/CustomNavigationPage/PurchaseCertsPage");
            try
            {
                phone.Run("pick CertificateAmountPckr $25");
                phone.Run("tap QuantityAddCommand");
                // The quantity starts at 1, so one add tap makes 2 and the cart counts 2.
                Assert.Contains("Label: Cart (2)", phone.Run("tap Add to cart"));
                var cart = phone.Run("tap Review cart");
                Assert.Contains("Label: $50.00", cart);
                Assert.Contains("Label: -$5.00", cart);
                // Two $25 certificates make $50; the $5 discount is 10%, leaving $45.
                Assert.Contains("Label: Total $45.00", cart);

                var checkout = phone.Run("tap Checkout");
                // Single also checks that checkout created exactly one purchase on the server for
                // this participant.
                var token = Phone.Server.Purchases.Single(x => x.PaxId == p.PaxId).Token;
                Assert.Contains($"Web: {Api.BASE_URL}/data/iframe.html?url={token}", checkout);
                // While the purchase is unpaid, the redirects end on the iframe page itself and
                // the app stays on CompletePurchaseWeb without issuing certificates.
                var (unpaid, screen) = Browse(phone);
                Assert.EndsWith("/data/iframe.html?url=" + token, unpaid);
                Assert.Contains("== Page CompletePurchaseWeb", screen);
                Assert.Empty(p.Certificates);

                // Marking the token paid makes the next load end on success.html.
                Assert.True(Web.PostAsync($"{Api.BASE_URL}/billing/{token}/paid", null).Result.IsSuccessStatusCode);
                var (paid, certificates) = Browse(phone);
                Assert.EndsWith("/data/success.html?url=" + token, paid);
                Assert.Contains("== Page AvailableCetificates", certificates);
                // Both bought certificates appear as $25 gift certificates that expire one year
                // from today.
                Assert.Equal(2, Lines(certificates, "Item: $25 | Code | GIF").Count(l => l.EndsWith("| $25 GIFT CERTIFICATE | Expires " + DateTime.Today.AddYears(1).ToString("MM/dd/yy"))));
                // After success the purchase table in local SQLite is emptied.
                Assert.Empty(TalroNorSQLite.SelectFrom.GetAllPurchaseCerts());
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Closing_the_checkout_cancels_the_purchase()
        {
            var (phone, p) = Open(null, "/CustomNavigationPage/PurchaseCertsPage");
            try
            {
                phone.Run("pick CertificateAmountPckr $100");
                phone.Run("tap Add to cart");
                phone.Run("tap Review cart");
                phone.Run("tap Checkout");
                // Closing the checkout returns to the purchase page and the server marks the
                // purchase CANCELLED, while the cart keeps its one item.
                Assert.Contains("== Page PurchaseCertsPage", phone.Run("tap CloseViewCommand"));
                var purchase = Phone.Server.Purchases.Single(x => x.PaxId == p.PaxId);
                Assert.Equal("CANCELLED", purchase.Status);
                Assert.Contains("Label: Cart (1)", phone.Run("show"));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void A_checkout_the_server_refuses_says_why_and_keeps_the_cart()
        {
            var (phone, p) = Open(null, "/CustomNavigationPage/PurchaseCertsPage");
            try
            {
                phone.Run("pick CertificateAmountPckr $25");
                // Three taps raise the quantity from 1 to 4.
                for (var i = 0; i < 3; i++) phone.Run("tap QuantityAddCommand");
                phone.Run("tap Add to cart");
                phone.Run("tap Review cart");
                // Meanwhile one is bought on the portal, so four are more than are left.
                lock (Phone.Server) Phone.Server.Issue(p, new Certificate { CategoryId = 401, Amount = 25, PurchaseToken = "portal" });
                // The refusal comes before any purchase is recorded, and the cart still holds 4.
                var refused = phone.Run("tap Checkout");
                Assert.Contains("== Dialog \"Oops\": You can't buy that many of these certificates.", refused);
                Assert.Contains("Label: Cart (4)", refused);
                Assert.DoesNotContain(Phone.Server.Purchases, x => x.PaxId == p.PaxId);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void The_cart_holds_no_more_than_is_left_to_buy_and_removing_works()
        {
            var (phone, _) = Open(null, "/CustomNavigationPage/PurchaseCertsPage");
            try
            {
                phone.Run("pick CertificateAmountPckr $25");
                // Four taps would reach 5, but the label stops at 4.
                for (var i = 0; i < 4; i++) phone.Run("tap QuantityAddCommand");
                Assert.Contains("Label: 4", Lines(phone.Run("show"), "Label: "));
                phone.Run("tap QuantitySubstractCommand");
                phone.Run("tap Add to cart");
                phone.Run("pick CertificateAmountPckr $50");
                // With three $25 certificates already in the cart, the $50 quantity stays at 1.
                Assert.Contains("Label: 1", Lines(phone.Run("tap QuantityAddCommand"), "Label: "));
                Assert.Contains("Label: Cart (4)", phone.Run("tap Add to cart"));
                Assert.Contains("! Add to cart is disabled", phone.Run("tap Add to cart"));

                // 3 × $25 + $50 = $125, less 10%, is $112.50.
                Assert.Contains("Label: Total $112.50", phone.Run("tap Review cart"));
                // Plus leaves the total unchanged because the cart is full.
                Assert.Contains("Label: Total $112.50", phone.Run("tap PlusItemCommand"));
                // Minus takes one $25 away: 2 × $25 + $50 = $100, less 10%, is $90.
                Assert.Contains("Label: Total $90.00", phone.Run("tap MinusItemCommand"));
                // Remove drops the $25 line, leaving one $50 certificate: $50 less 10% is $45.
                var removed = phone.Run("tap Remove");
                Assert.Contains("Label: Cart (1)", removed);
                Assert.Contains("Label: Total $45.00", removed);
                Assert.Contains("Label: Total $90.00", phone.Run("tap PlusItemCommand"));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Treatment_rows_take_the_sub_category_of_their_product_and_refunds_show_void()
        {
            // ProcessResponse is called without the service's dependency, which is passed as null.
            var service = new TalroNor.Services.ActivitySummaryService(null);
            // Newtonsoft accepts the unquoted names and single-quoted strings of this JSON.
            var treatment = JsonConvert.DeserializeObject<TreatmentActivityResponse>(@"{hcpName:'Cedar Skin Clinic', promotionAwards:[],
                treatmentLineItems:[{product:{name:'Lift',brand:'MENTOR',category:'PARTNER'},quantity:1,award:{amount:0,expirationDate:'2027-01-02'}},
                                    {product:{name:'Tox',brand:'FENVENOR',category:'TOXIN'},quantity:2,award:{amount:40,expirationDate:'2027-01-02'}}],
                redeemedCertificates:[{code:'R1',name:'Reward Certificate',amount:25}]}");
            var rows = service.ProcessResponse(treatment, "Treatment", "01/02/2026");
            // Each line item gives one row and the redeemed certificates give one more. A PARTNER
            // product is titled from its brand, a TOXIN product as a treatment, and the empty
            // promotion list adds no row.
            Assert.Equal(new[] { "Partner Activity - Mentor", "Fenvenor Treatment", "Redeemed Certificates" }, rows.Select(r => r.SubCategoryName));
            Assert.All(rows, r => Assert.Equal("Cedar Skin Clinic", r.PracticeName));
            // Only the partner row shows the partner tooltip in place of the points tooltip.
            Assert.Equal((true, false), (rows[0].IsPartnerPointsTooltipVisible, rows[0].IsPointsTooltipVisible));
            Assert.Equal("Tox - QTY 2", rows[1].Description);

            var refunded = service.ProcessResponse(new List<PurchasedCertificatesResponse> { new PurchasedCertificatesResponse { Name = "Gift", Amount = 50, Code = "G1", Status = "REFUND", ExpirationDate = "2027-01-02" } }, "Purchased Certificates", "01/02/2026");
            // A REFUND certificate shows "Refunded" in place of its expiry, a "VOID - " prefix on
            // its code and its amount in dollars.
            Assert.Equal(("Refunded", "VOID - G1", "$50"), (refunded[0].ExpirationDate, refunded[0].Code, refunded[0].PointsOrAmount));
            // Rows that can't be built are an error for the caller to log, not an empty list.
            Assert.ThrowsAny<Exception>(() => service.ProcessResponse(null, "Treatment", "01/02/2026"));
        }
    }
}
