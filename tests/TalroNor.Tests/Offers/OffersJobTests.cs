/*
 * Drives the offers list and offer details, the ways to earn points, and referring a friend
 * through a host phone. SignedIn gives each test a fresh phone and a member with no phone numbers,
 * so the profile starts part-complete. EarnPoints reaches the earn-points page by way of the menu,
 * Rewards and the activity summary. Each test stops its phone in a finally block.
 */
using System.Linq;
using FFImageLoading.Forms;
using TalroNor.Backend;
using TalroNor.CORE.Models.EarnPoints;
using TalroNor.Host;
using Xamarin.Forms;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Offers
{
    // Through the host: the offers and their details, the ways to earn points,
    // referring a friend.
    public class OffersJobTests
    {
        /// <summary>A participant without a phone (25% of the profile), signed in.</summary>
        private static (HostApp phone, Participant p) SignedIn()
        {
            var p = Member(m => m.Phones.Clear());
            var phone = Phone.Open();
            SignInAs(phone, p, "tap SIGN IN");
            return (phone, p);
        }

        /// <summary>The earn-points page, reached as a member with no activity reaches it.</summary>
        private static string EarnPoints(HostApp phone)
        {
            // The sequence opens the menu, selects Rewards, opens the Activity Summary and taps
            // its "Learn more". The last step's screen is returned.
            phone.Run("tap ToggleMenuCommand");
            phone.Run("select Rewards");
            phone.Run("tap Activity Summary");
            return phone.Run("tap Learn more");
        }

        [Fact]
        public void The_offers_tab_lists_the_active_offers_and_opens_their_tabs()
        {
            var (phone, _) = SignedIn();
            try
            {
                var offers = phone.Run("tap NavToOffersCommand");
                // The three offers appear in this order, each on its own line.
                Assert.Contains("Item: Earn 500 bonus points this summer\nItem: A $20 certificate with your next treatment\nItem: Double points when a friend joins\n", offers);
                // Two other offers are absent from the list.
                Assert.DoesNotContain("Bonus points all winter", offers);
                Assert.DoesNotContain("Coming this autumn", offers);
                // The tiles' images: from the CMS, else the portal's file with the session token.
                string[] tiles = null;
                // The image sources are collected on the UI thread. Only CachedImage elements on
                // the top layer whose binding context is an OffersList tile are read.
                phone.Ui.Invoke(() => tiles = phone.Screen.Elements(phone.Screen.TopLayer()).OfType<CachedImage>().Where(i => i.BindingContext is OffersList).Select(i => ((UriImageSource)i.Source).Uri.AbsoluteUri).ToArray());
                Assert.Equal("https://images.example/promo-40.png", tiles[0]);
                // The second tile's URL points at the local backend on any port, with the path's
                // pipe characters percent-encoded as %7C. It ends with a jwt query of 32 hex
                // characters.
                Assert.Matches("^http://127.0.0.1:[0-9]+//api/rest/filesystem/promotool%7Cimages%7Ctile%7C41/spring-refresh.svg\\?jwt=[0-9a-f]{32}$", tiles[1]);

                // "select" takes the start of an item's text, so "Earn 500" picks the summer
                // offer.
                var details = phone.Run("select Earn 500");
                Assert.Contains("== Page OfferDetails", details);
                Assert.Contains("Label: Summer Glow Bonus", details);
                Assert.Contains("Web: Summer Glow Bonus  Receive any eligible treatment", details);
                Assert.Contains("Web: Official rules  One bonus per member.", phone.Run("tap RULES"));
                Assert.Contains("Do I need a code?", phone.Run("tap FAQ"));
                phone.Run("tap CloseViewCommand");

                // Another offer shows its own texts and only its ACTIVE tabs.
                phone.Run("select A $20");
                var rules = phone.Run("tap RULES");
                Assert.Contains("Web: Official rules  Limit one certificate per member.", rules);
                // This offer's rules tab opens, but no FAQ tab label is shown.
                Assert.DoesNotContain("Label: FAQ", rules);
                phone.Run("tap CloseViewCommand");

                var none = phone.Run("select Double points");
                // An offer without details shows a toast and stays on the offers list instead of
                // opening a page.
                Assert.Contains("== Toast: We're sorry but the selected promotion does not have any details.", none);
                Assert.Contains("== Page Offers", none);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Earning_points_shows_how_complete_the_profile_is_as_it_is_filled()
        {
            var (phone, _) = SignedIn();
            try
            {
                Assert.Contains("== Page EarnPointsWays", EarnPoints(phone));
                // The member has no phone numbers, so the profile reads 25% complete.
                Assert.Contains("Label: Your profile is 25% complete", phone.Run("tap Complete Your Profile"));
                Assert.Contains("Label: Your treatment experience", phone.Run("tap Take a Survey"));

                Assert.Contains("== Page ProfilePage", phone.Run("tap Go to my profile"));
                phone.Run("tap More About Me");
                // Toggling one "More About Me" answer and saving it raises completeness to 33%.
                phone.Run("toggle To look younger");
                phone.Run("tap Save");
                phone.Run("tap CLOSE");
                // The page is reached again through the same route because closing the profile
                // leaves the earn-points page.
                EarnPoints(phone);
                Assert.Contains("Label: Your profile is 33% complete", phone.Run("tap Complete Your Profile"));
                phone.Run("tap Schedule Treatments");
                Assert.Contains("== Page Specialist", phone.Run("tap Find a specialist"));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Refer_a_friend_shares_the_members_link_which_starts_enrolment()
        {
            var (phone, p) = SignedIn();
            try
            {
                EarnPoints(phone);
                phone.Run("tap Refer a Friend");
                // The referral link carries the member's control number as refCode.
                var link = "https://www.loyalty.example/refer?refCode=" + p.ControlNum;
                Assert.Contains(">> Share: " + link, phone.Run("tap Copy link"));
                // Copying the link and sharing it to Twitter both hand over the same link.
                Assert.Contains(">> Share: " + link, phone.Run("tap Twitter"));
                // Opening the shared link starts enrolment at its first step.
                Assert.Contains("== Page RegisterStep1", phone.Run("link " + link));
            }
            finally { phone.Stop(); }
        }
    }
}
