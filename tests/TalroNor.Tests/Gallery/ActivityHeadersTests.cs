using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using TalroNor.Backend;
using Xunit;

namespace TalroNor.Tests.Gallery
{
    // The backend's activity headers and treatment detail, from the seeded treatments (treatments.json).
    public class ActivityHeadersTests
    {
        private static readonly Lazy<(string url, Store store)> Backend = new Lazy<(string, Store)>(() =>
        {
            var app = Server.Build("http://127.0.0.1:0", null, out var store);
            app.StartAsync().GetAwaiter().GetResult();
            return (app.Urls.First(), store);
        });

        private static (HttpClient client, Participant p) SignedIn(string email)
        {
            var (url, store) = Backend.Value;
            var p = new Participant { PaxId = ++store.LastId, Email = email };
            lock (store) store.Participants.Add(p);
            var client = new HttpClient { BaseAddress = new Uri(url) };
            client.DefaultRequestHeaders.Add("Auth-Token", store.NewToken(p));
            return (client, p);
        }

        private static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        private static (HttpStatusCode status, JsonNode body) Get(HttpClient client, string path)
        {
            var response = client.GetAsync(path).Result;
            return (response.StatusCode, JsonNode.Parse(response.Content.ReadAsStringAsync().Result));
        }

        [Fact]
        public void Headers_list_the_treatments_of_the_range_newest_first_and_link_their_detail()
        {
            var (client, p) = SignedIn("ann@example.com");
            var (status, year) = Get(client, $"/api/rest/patients/{p.PaxId}/activity-headers?start-date={Day(365)}&end-date={Day(0)}&page=&size=");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(new[] { Day(30), Day(150) }, year["items"].AsArray().Select(i => (string)i["date"]));
            Assert.All(year["items"].AsArray(), i => Assert.Equal("TREATMENT", (string)i["type"]));
            Assert.Equal(2, (int)year["totalItems"]);

            var narrow = Get(client, $"/api/rest/patients/{p.PaxId}/activity-headers?start-date={Day(60)}&end-date={Day(0)}").body;
            Assert.Single(narrow["items"].AsArray());
            var second = Get(client, $"/api/rest/patients/{p.PaxId}/activity-headers?start-date={Day(365)}&end-date={Day(0)}&page=2&size=1").body;
            Assert.Equal(Day(150), (string)second["items"][0]["date"]);
            Assert.True((bool)second["lastPage"]);

            var detail = Get(client, "/api/rest" + (string)year["items"][0]["links"][0]["href"]).body;
            Assert.Equal("Harbor Aesthetics", (string)detail["hcpName"]);
            Assert.Equal(new[] { "Fenvenor 50 Units", "Lumiderm Lip Filler" }, detail["treatmentLineItems"].AsArray().Select(i => (string)i["product"]["name"]));
            Assert.Equal(DateTime.Today.AddDays(-30).AddYears(1).ToString("yyyy-MM-dd"), (string)detail["treatmentLineItems"][0]["award"]["expirationDate"]);
        }

        [Fact]
        public void Headers_and_details_are_the_signed_in_participants_own()
        {
            var (ann, annP) = SignedIn("ann@example.com");
            var href = (string)Get(ann, $"/api/rest/patients/{annP.PaxId}/activity-headers?start-date={Day(365)}&end-date={Day(0)}").body["items"][0]["links"][0]["href"];
            var (other, otherP) = SignedIn("nobody@example.com");
            Assert.Empty(Get(other, $"/api/rest/patients/{otherP.PaxId}/activity-headers?start-date={Day(365)}&end-date={Day(0)}").body["items"].AsArray());
            Assert.Equal(HttpStatusCode.NotFound, Get(other, "/api/rest" + href).status);
            Assert.Equal(HttpStatusCode.Forbidden, Get(other, $"/api/rest/patients/{annP.PaxId}/activity-headers?start-date={Day(365)}&end-date={Day(0)}").status);
            Assert.Equal(HttpStatusCode.BadRequest, Get(other, $"/api/rest/patients/{otherP.PaxId}/activity-headers?start-date=1/2/2024&end-date={Day(0)}").status);
            var anonymous = new HttpClient { BaseAddress = ann.BaseAddress };
            Assert.Equal(HttpStatusCode.Unauthorized, Get(anonymous, "/api/rest" + href).status);
        }
    }
}
