/*
 * Carries one named attribute that belongs to an owner, with its data string, type and date. The
 * JsonProperty attributes map each PascalCase property to the lowercase JSON key that
 * Newtonsoft.Json reads and writes.
 */
using System;

namespace ZalteRio.Models.MyProfile
{
    public class AttributeDTO
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }

        [Newtonsoft.Json.JsonProperty("ownerId")]
        public long OwnerId { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("data")]
        public string Data { get; set; }

        [Newtonsoft.Json.JsonProperty("date")]
        public DateTime Date { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get; set; }
    }
}
