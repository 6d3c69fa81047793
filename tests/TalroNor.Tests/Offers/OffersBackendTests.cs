using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using TalroNor.Backend;
using Xunit;

namespace TalroNor.Tests.Offers
{
    // The backend's promotions (promotions.json) and profile completeness.
    public class OffersBackendTests
    {
        private static readonly Lazy<(string url, Store store)> Backend = new Lazy<(string, Store)>(() =>
        {
            var app = Server.Build("http://127.0.0.1:0", null, out var store);
            app.StartAsync().GetAwaiter().GetResult();
            return (app.Urls.First(), store);
        });

        private static (HttpClient client, Participant p, string token) SignedIn()
        {
            var (url, store) = Backend.Value;
            var p = new Participant { PaxId = ++store.LastId, FirstName = "Eve", LastName = "Lind", Email = $"eve{store.LastId}@example.com" };
            lock (store) store.Participants.Add(p);
            var client = new HttpClient { BaseAddress = new Uri(url) };
            var token = store.NewToken(p);
            client.DefaultRequestHeaders.Add("Auth-Token", token);
            return (client, p, token);
        }

        private static (HttpStatusCode status, string body) Get(HttpClient client, string path)
        {
            var response = client.GetAsync(path).Result;
            return (response.StatusCode, response.Content.ReadAsStringAsync().Result);
        }

        private static JsonNode Json(HttpClient client, string path) => JsonNode.Parse(Get(client, path).body);

        private static int[] Ids(JsonNode items) => items.AsArray().Select(i => (int)i["promoId"]).ToArray();

        [Fact]
        public void Tiles_list_the_promotions_of_a_status_sorted_and_paged()
        {
            var (client, _, _) = SignedIn();
            var active = Json(client, "/api/rest/promotions/tiles?status=ACTIVE&page=1&size=10&sort=startDate,desc");
            Assert.Equal(new[] { 40, 41, 26 }, Ids(active["items"]));
            Assert.Equal("Earn 500 bonus points this summer", (string)active["items"][0]["tileTitle"]);
            Assert.Null(active["items"][2]["endDate"]);
            Assert.Equal(new[] { 12 }, Ids(Json(client, "/api/rest/promotions/tiles?status=ENDED")["items"]));
            Assert.Equal(new[] { 55 }, Ids(Json(client, "/api/rest/promotions/tiles?status=UPCOMING")["items"]));
            var second = Json(client, "/api/rest/promotions/tiles?status=ACTIVE&page=2&size=2&sort=startDate,asc");
            Assert.Equal(new[] { 40 }, Ids(second["items"]));
            Assert.Equal(2, (int)second["totalPages"]);
            Assert.True((bool)second["lastPage"]);

            Assert.Equal(HttpStatusCode.BadRequest, Get(client, "/api/rest/promotions/tiles?status=ACTIVE&sort=color,desc").status);
            Assert.Equal(HttpStatusCode.BadRequest, Get(client, "/api/rest/promotions/tiles?status=ACTIVE&page=0").status);
            Assert.Equal(HttpStatusCode.Unauthorized, Get(new HttpClient { BaseAddress = client.BaseAddress }, "/api/rest/promotions/tiles?status=ACTIVE").status);
        }

        [Fact]
        public void A_promotions_website_pages_and_their_texts()
        {
            var (client, _, token) = SignedIn();
            var pages = Json(client, "/api/rest/promotions/41/website").AsArray();
            Assert.Equal(new[] { "OVERVIEW:ACTIVE", "RULES:ACTIVE", "FAQ:INACTIVE" }, pages.Select(p => $"{p["pageName"]}:{p["statusTypeCode"]}"));
            Assert.DoesNotContain(Json(client, "/api/rest/promotions/26/website").AsArray(), p => (string)p["statusTypeCode"] == "ACTIVE");
            Assert.Equal(HttpStatusCode.NotFound, Get(client, "/api/rest/promotions/99/website").status);

            var faq = Json(client, "/api/rest/content/en%7Cpromotool%7Cwebsite%7Cfaqs%7C40");
            Assert.Equal("en|promotool|website|faqs|40", (string)faq["path"]);
            Assert.Contains("Do I need a code?", (string)faq["value"]);
            Assert.Equal(HttpStatusCode.NotFound, Get(client, "/api/rest/content/en%7Cpromotool%7Cwebsite%7Cfaqs%7C41").status);

            var tile = Get(client, $"/api/rest/filesystem/promotool%7Cimages%7Ctile%7C41/spring-refresh.svg?jwt={token}");
            Assert.StartsWith("<svg", tile.body);
            Assert.Equal(HttpStatusCode.NotFound, Get(client, $"/api/rest/filesystem/promotool%7Cimages%7Ctile%7C41/other.svg?jwt={token}").status);
            Assert.Equal(HttpStatusCode.Unauthorized, Get(client, "/api/rest/filesystem/promotool%7Cimages%7Ctile%7C41/spring-refresh.svg?jwt=expired").status);
        }

        [Fact]
        public void Profile_completeness_counts_the_fields_filled()
        {
            var (client, p, _) = SignedIn();
            string Percent() => Get(client, $"/api/rest/participants/{p.PaxId}/profile-completed-validation").body;
            Assert.Equal("25", Percent());
            p.Phones.Add(new ProfilePhone { Phone = "2125550100" });
            p.Attributes.Add(new ProfileAttribute { Name = "Gender", Data = "female" });
            p.Attributes.Add(new ProfileAttribute { Name = "PROFQ2_A1", Data = "false" });
            Assert.Equal("41", Percent());
            p.Attributes.Add(new ProfileAttribute { Name = "PROFQ2_A2", Data = "true" });
            Assert.Equal("50", Percent());
            Assert.Equal(HttpStatusCode.Forbidden, Get(client, $"/api/rest/participants/{p.PaxId + 1000}/profile-completed-validation").status);
        }
    }
}
