/*
 * Unit tests of the Api endpoint builders, compared as literal strings, and of the referral link,
 * which is parsed as a Uri so its host, path and query can be checked one by one.
 */
using System;
using TalroNor.CORE.Services.ReferAFriend;
using Xunit;
using ZalteRio.Commons;

namespace TalroNor.Tests.Core
{
    // The endpoint builders that compose queries.
    public class ApiTests
    {
        /// <summary>
        /// Leaving out page and size still writes both parameters, empty: "page=&amp;size=". The
        /// specialist search keeps its nine arguments in order, and an empty specialty or doctor
        /// name stays an empty parameter. The reset-token builder appends its argument after "?" as
        /// given, so the argument must already read "token=...".
        /// </summary>
        [Fact]
        public void Builders_compose_the_queries_as_written()
        {
            Assert.Equal("/api/rest/patients/7/activity-headers?start-date=2024-01-01&end-date=2024-02-01&page=&size=",
                Api.RewardsPage.PointActivityHeaders("7", "2024-01-01", "2024-02-01"));
            Assert.Equal("/api/rest/patients/7/activity-headers?start-date=2024-01-01&end-date=2024-02-01&page=2&size=10",
                Api.RewardsPage.PointActivityHeaders("7", "2024-01-01", "2024-02-01", 2, 10));
            Assert.Equal("/api/rest/find-a-specialist/search?latitude=40.7&longitude=-74&skip=0&take=100&radius=25&specialty=&doctorName=&sortBy=distance&input-cityStateOrZip=10001&zipToSortBy=10001",
                Api.FindYourSpecialist.SearchZipCode("40.7", "-74", "0", "100", "25", "", "", "distance", "10001"));
            Assert.Equal("/api/rest/users/reset-password/validate?token=abc", Api.NonAuth.ValidateResetPasswdToken("token=abc"));
            Assert.Equal("/api/rest/participants/5/attributes/?search=vfName==PROFILE_VERIFIED", Api.MyProfilePage.SearchByAttributeName(5, "PROFILE_VERIFIED"));
            Assert.Equal("/api/rest/otp/methods/ann@example.com?requestFrom=login", Api.OTP.AvailableAuthMethods("ann@example.com", "login"));
            Assert.Equal("/api/rest/participants/7/add-group?groupName=G&surveyName=S", Api.Surveys.AddUserToSurveyGroup("7", "G", "S"));
        }

        /// <summary>
        /// new Uri throws if CreateURL does not return an absolute URL. The code 2123546311 must
        /// come back as the only query parameter, refCode.
        /// </summary>
        [Fact]
        public void The_referral_link_is_one_the_app_routes_to_enrolment()
        {
            var link = new Uri(new ReferAFriendService().CreateURL("2123546311"));
            Assert.EndsWith(Strings.MAIN_PROD_ENV, link.Host);
            Assert.Contains(Strings.PathAction().body, link.AbsolutePath);
            Assert.Equal("?refCode=2123546311", link.Query);
        }
    }
}
