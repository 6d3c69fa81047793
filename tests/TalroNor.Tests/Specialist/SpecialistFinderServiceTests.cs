/*
 * Checks the specialist finder's local list operations and its search cache against a fake search
 * API. The fake records each call's place, radius and ZIP flag, and throws for the place "fail".
 * It also reports in TotalCount how many calls it has had, so a test can tell a cached result from
 * a new one. Five practices with distinct distances and specialty codes feed the filter and sort
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalroNor.Services;
using Xunit;
using ZalteRio.Interfaces;
using ZalteRio.Models.FindYourSpecialist;

namespace TalroNor.Tests.Specialist
{
    // The finder's local filters and sorts over one search, and its cache of the last search.
    public class SpecialistFinderServiceTests
    {
        private class Finder : IFindYourSpecialist
        {
            public List<string> Calls = new List<string>();
            public Task<Search> Search(string latitude, string longitude, string skip, string take, string radius, string specialty, string doctorName, string sortBy, string cityStateOrZip, bool isZipCode)
            {
                Calls.Add($"{cityStateOrZip} {radius} {isZipCode}");
                if (cityStateOrZip == "fail") throw new InvalidOperationException("offline");
                // TotalCount is the running call count, so a result with TotalCount 2 came from
                // the second real call.
                return Task.FromResult(new Search { TotalCount = Calls.Count });
            }
        }

        /// <summary>
        /// Every practice gets "Dr. Second" as its second specialist, which shows whether the name
        /// search looks past the first specialist.
        /// </summary>
        private static Result R(string name, string specialty, double miles, string specialist)
            => new Result { PracticeName = name, Specialty = specialty, Distance = miles, Specialists = new List<string> { specialist, "Dr. Second" } };

        private static readonly List<Result> Found = new List<Result>
        {
            R("North Skin", "D", 4, "Dr. Ana Ruiz"), R("Lake Face", "FPS", 1, "Dr. Bo Lin"),
            R("East Eye", "OPH", 3, "Dr. Cy Diaz"), R("West Med Spa", "NP", 2, "Jo Kim, NP"), R("South Skin", "D", 0.5, "Dr. Di Ford"),
        };

        private static string[] Names(IEnumerable<Result> list) => list.Select(r => r.PracticeName).ToArray();

        [Fact]
        public void Specialty_labels_pick_their_codes_and_Other_the_rest()
        {
            var finder = new SpecialistFinderService(new Finder());
            // Results keep the input order: both "D" practices, with North Skin before South Skin.
            Assert.Equal(new[] { "North Skin", "South Skin" }, Names(finder.FilterBySpecialty(Found, "Dermatology")));
            Assert.Equal(new[] { "Lake Face" }, Names(finder.FilterBySpecialty(Found, "Facial Plastic Surgeon")));
            // "Other" yields only the "NP" practice here; East Eye's "OPH" is not counted as
            // Other.
            Assert.Equal(new[] { "West Med Spa" }, Names(finder.FilterBySpecialty(Found, "Other")));
            Assert.Empty(finder.FilterBySpecialty(Found, "Plastic Surgeon"));
            // The "all" label and null both return the same list instance, not a copy.
            Assert.Same(Found, finder.FilterBySpecialty(Found, "All Specialities"));
            Assert.Same(Found, finder.FilterBySpecialty(Found, null));
        }

        [Fact]
        public void Sorts_by_distance_or_by_specialty_code_and_names_match_any_case()
        {
            var finder = new SpecialistFinderService(new Finder());
            // Ascending distance: 0.5, 1, 2, 3, then 4 miles.
            Assert.Equal(new[] { "South Skin", "Lake Face", "West Med Spa", "East Eye", "North Skin" }, Names(finder.SortSpecialListBy(Found, "Distance")));
            // "Practice" orders by the specialty code, as written.
            Assert.Equal(new[] { "North Skin", "South Skin", "Lake Face", "West Med Spa", "East Eye" }, Names(finder.SortSpecialListBy(Found, "Practice")));
            Assert.Same(Found, finder.SortSpecialListBy(Found, "Default"));
            // "SKIN" matches "Skin", so practice names compare without regard to case; an empty
            // name returns the input list itself.
            Assert.Equal(new[] { "North Skin", "South Skin" }, Names(finder.FilterByPracticeName(Found, "SKIN")));
            Assert.Same(Found, finder.FilterByPracticeName(Found, ""));
            // Only the first specialist of a practice is searched.
            Assert.Equal(new[] { "West Med Spa" }, Names(finder.FilterBySpecialistName(Found, "kim")));
            // "Dr. Second" sits in the second slot of every practice, yet nothing matches.
            Assert.Empty(finder.FilterBySpecialistName(Found, "Second"));
        }

        [Fact]
        public async Task A_search_is_asked_again_only_for_a_new_place_or_radius_or_after_a_failure()
        {
            var api = new Finder();
            var finder = new SpecialistFinderService(api);
            var first = await finder.GetAllSpecialListResults("78701", "30.27", "-97.74", "25", true);
            // The same place and radius with other coordinates returns the cached instance and
            // makes no call, so coordinates take no part in the cache check.
            Assert.Same(first, await finder.GetAllSpecialListResults("78701", "1", "2", "25", true));
            // A new radius forces a second real call.
            Assert.Equal(2, (await finder.GetAllSpecialListResults("78701", "30.27", "-97.74", "50", true)).TotalCount);
            Assert.Equal(3, (await finder.GetAllSpecialListResults("Austin, TX", "30.28", "-97.75", "50", false)).TotalCount);
            // The thrown error becomes a null result, and the failure is not cached: the identical
            // request calls the API again.
            Assert.Null(await finder.GetAllSpecialListResults("fail", "0", "0", "50", false));
            Assert.Null(await finder.GetAllSpecialListResults("fail", "0", "0", "50", false));
            Assert.Equal(new[] { "78701 25 True", "78701 50 True", "Austin, TX 50 False", "fail 50 False", "fail 50 False" }, api.Calls);
        }
    }
}
