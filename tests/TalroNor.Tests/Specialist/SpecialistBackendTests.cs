using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using TalroNor.Backend;
using Xunit;

namespace TalroNor.Tests.Specialist
{
    // The backend's practice search around a point (practices.json) and its geocoding (places.json).
    public class SpecialistBackendTests
    {
        private static readonly Lazy<(string url, Store store)> Backend = new Lazy<(string, Store)>(() =>
        {
            var app = Server.Build("http://127.0.0.1:0", null, out var store);
            app.StartAsync().GetAwaiter().GetResult();
            return (app.Urls.First(), store);
        });

        private static HttpClient Client(bool signedIn = true)
        {
            var (url, store) = Backend.Value;
            var client = new HttpClient { BaseAddress = new Uri(url) };
            if (signedIn)
            {
                var p = new Participant { PaxId = ++store.LastId, Email = "finder@example.com" };
                lock (store) store.Participants.Add(p);
                client.DefaultRequestHeaders.Add("Auth-Token", store.NewToken(p));
            }
            return client;
        }

        private static (HttpStatusCode status, JsonNode body) Send(HttpClient client, HttpMethod method, string path)
        {
            var response = client.SendAsync(new HttpRequestMessage(method, path)).Result;
            return (response.StatusCode, JsonNode.Parse(response.Content.ReadAsStringAsync().Result));
        }

        private static JsonNode Search(HttpClient client, string radius, string zip = "78701", string lat = "30.2711", string lng = "-97.7437")
            => Send(client, HttpMethod.Get, $"/api/rest/find-a-specialist/search?latitude={lat}&longitude={lng}&skip=0&take=100&radius={radius}&specialty=&doctorName=&sortBy=&input-cityStateOrZip={zip}&zipToSortBy={zip}").body;

        [Fact]
        public void A_wider_radius_finds_more_practices_each_with_its_distance_from_the_point()
        {
            var client = Client();
            var counts = new[] { "1", "5", "10", "25", "50", "100" }.Select(r => (int)Search(client, r)["TotalCount"]).ToArray();
            Assert.Equal(new[] { 2, 3, 5, 6, 7, 8 }, counts);
            var near = Search(client, "10")["Results"].AsArray();
            Assert.Equal(new[] { 0.18, 0.49, 2.35, 5.01, 5.4 }, near.Select(r => (double)r["Distance"]));
            Assert.Equal("CONGRESS AVENUE DERMATOLOGY", (string)near[0]["PracticeName"]);
            Assert.Equal("DR. MAYA CHEN", (string)near[0]["Specialists"][0]);
            // The practices of the ZIP code sorted by come first, then the nearest.
            var zip = Search(client, "10", "78731", "30.2711", "-97.7437")["Results"].AsArray();
            Assert.Equal(new[] { 10105, 10104, 10101, 10102, 10103 }, zip.Select(r => (int)r["Id"]));
            Assert.Empty(Search(client, "25", "", "0", "0")["Results"].AsArray());
        }

        [Fact]
        public void Search_needs_a_session_a_point_and_a_radius()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, Send(Client(false), HttpMethod.Get, "/api/rest/find-a-specialist/search?latitude=1&longitude=1&radius=5").status);
            var client = Client();
            Assert.Equal("INVALID_LOCATION", (string)Send(client, HttpMethod.Get, "/api/rest/find-a-specialist/search?latitude=&longitude=&radius=5").body[0]["code"]);
            Assert.Equal("INVALID_RADIUS", (string)Send(client, HttpMethod.Get, "/api/rest/find-a-specialist/search?latitude=1&longitude=1&radius=0").body[0]["code"]);
        }

        [Fact]
        public void Geocoding_places_ZIP_codes_and_cities()
        {
            JsonNode Geocode(string address, string key = "K")
                => Send(Client(false), HttpMethod.Post, $"/google-maps/maps/api/geocode/json?address={Uri.EscapeDataString(address)}&key={key}&components=country:US").body;
            var zip = Geocode("78664");
            Assert.Equal("OK", (string)zip["status"]);
            Assert.Equal("Round Rock, TX 78664, USA", (string)zip["results"][0]["formatted_address"]);
            Assert.Equal(30.5083, (double)zip["results"][0]["geometry"]["location"]["lat"]);
            // A city is the middle of its ZIP codes.
            Assert.Equal(-104.97585, (double)Geocode("Denver, CO")["results"][0]["geometry"]["location"]["lng"]);
            Assert.Equal("locality", (string)Geocode("denver")["results"][0]["types"][0]);
            Assert.Equal("ZERO_RESULTS", (string)Geocode("Atlantis")["status"]);
            Assert.Empty(Geocode("Atlantis")["results"].AsArray());
            Assert.Equal("REQUEST_DENIED", (string)Geocode("78664", "")["status"]);
        }
    }
}
