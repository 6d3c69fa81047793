/*
 * Drives the app through the host on the Specialist tab of a signed-in member. It runs a ZIP
 * search whose radius and specialty filter change the listed practices, and taps entries that
 * dial, open maps or open a site. It keeps a favourite practice in SQLite across a restart. One
 * test seeds the older HCP_* key-value entries and checks that opening the tab turns them into a
 * favourite row.
 */
using System.Linq;
using TalroNorSQLite;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Specialist
{
    // Through the host: find a specialist, keep a favourite.
    public class SpecialistJobTests
    {
        private const string Tab = "/HamburguerMenu/TabNavigator?selectedTab=Specialist";

        /// <summary>
        /// Each listed practice shows as one "Item: " line with its fields separated by " | ".
        /// </summary>
        private static string[] Items(string screen) => screen.Split('\n').Where(l => l.StartsWith("Item: ")).ToArray();

        [Fact]
        public void A_ZIP_search_lists_the_practices_inside_the_radius_and_filters_narrow_them()
        {
            var phone = OpenAt(Member(), Tab);
            try
            {
                // With no place typed, the search button is disabled.
                Assert.Contains("Find a specialist is disabled", phone.Run("tap Find a specialist"));
                phone.Run("type entryZipCode 78701");
                phone.Run("pick RangePckr 1 mile");
                var near = Items(phone.Run("tap Find a specialist"));
                Assert.Equal(2, near.Length);
                // The fields run in this order: practice, specialist, address, city, distance in
                // miles, phone.
                Assert.StartsWith("Item: Red River Facial Plastics | Dr. Owen Park | 801 Red River St | Austin | 0.49 | (512) 555-0102", near[0]);
                phone.Run("pick RangePckr 25 miles");
                Assert.Equal(6, Items(phone.Run("tap Find a specialist")).Length);
                Assert.Contains(">> Dial: (512) 555-0102", phone.Run("tap (512) 555-0102"));
                Assert.Contains(">> Maps: 801 Red River St (30.2745, -97.7365)", phone.Run("tap 801 Red River St"));

                phone.Run("tap AdvSeachButtonStckLy");
                phone.Run("pick SpecialtyPckr Dermatology");
                var skin = Items(phone.Run("tap Update"));
                // Substring(6) drops the "Item: " prefix, so the first " | " field is the practice
                // name.
                Assert.Equal(new[] { "Congress Avenue Dermatology", "South Lamar Skin Studio" }, skin.Select(i => i.Substring(6).Split(" | ")[0]));

                phone.Run("type entryCityStateZIPCode Atlantis");
                // An unknown place gives a label instead of items.
                Assert.Contains("Label: No results found. Please check the entered location.", phone.Run("tap Find a specialist"));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void A_favourite_is_kept_across_a_restart_until_it_is_removed()
        {
            var p = Member();
            var phone = OpenAt(p, Tab);
            try
            {
                // Clearing the favourite table first keeps earlier runs from deciding what is
                // shown.
                DeleteFrom.DeleteFavoriteHCP();
                phone.Run("type entryCityStateZIPCode Denver, CO");
                phone.Run("tap Find a specialist");
                Assert.Contains("Label: Larimer Square Face Center", phone.Run("tap FavoriteIcon"));
                Assert.Equal(10202, SelectFrom.GetFavoriteHCP().Id);
            }
            finally { phone.Stop(); }

            // Reopen stops the app and starts it on the same device folder, so the favourite must
            // survive in SQLite.
            phone = OpenAt(p, Tab, phone: Reopen(phone));
            try
            {
                Assert.Contains("Label: Larimer Square Face Center", phone.Run("show"));
                var details = phone.Run("tap Larimer Square Face Center");
                Assert.Contains("Label: Isaac Reed", details);
                Assert.Contains(">> Open: https://larimer-face.example", phone.Run("tap https://larimer-face.example"));
                // After Remove, the favourite card and its stored row are both gone.
                Assert.DoesNotContain("Larimer", phone.Run("tap Remove"));
                Assert.Null(SelectFrom.GetFavoriteHCP());
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void An_old_favourite_kept_in_HCP_keys_is_found_again_by_widening_the_radius()
        {
            var phone = OpenAt(Member(), Tab);
            try
            {
                DeleteFrom.DeleteFavoriteHCP();
                // The favourite row and the FavHCPUpdated key are cleared so the seeded HCP_* keys
                // are the only favourite data.
                DeleteFrom.DeleteKey("FavHCPUpdated").Wait();
                foreach (var (key, value) in new[] { ("HCP_Id", "10104"), ("HCP_City", "Austin"), ("HCP_Latitude", "30.2711"), ("HCP_Longitude", "-97.7437"), ("HCP_Favorited", "true") })
                    Insert.SaveKey(key, value).Wait();
                // The two screens are joined because the label may show on either the home page or
                // the tab.
                Assert.Contains("Label: NORTHWEST HILLS PLASTIC SURGERY", phone.Run("tap NavToHomeCommand") + phone.Run("tap NavToSpecialistCommand"));
                Assert.Equal("5.4", SelectFrom.GetFavoriteHCP().Distance);
                // Once the favourite row exists, the old id key is emptied and FavHCPUpdated reads
                // "true"; the row's distance is stored as the text "5.4".
                Assert.Equal("", SelectFrom.GetKey("HCP_Id").Result);
                Assert.Equal("true", SelectFrom.GetKey("FavHCPUpdated").Result);
            }
            finally { phone.Stop(); }
        }
    }
}
