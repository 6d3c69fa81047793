/*
 * Binds a social login profile. id, first_name and last_name are mapped by attribute, while Email,
 * Birthday and Picture rely on their property names.
 */
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.NonAuthentication
{
    public class Picture
    {
        public Data Data { get; set; }
    }

    public class FacebookProfile
    {
        [JsonProperty("id")]
        public string UserId { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        public string Email { get; set; }

        public string Birthday { get; set; }

        public Picture Picture { get; set; }
    }
}
