/*
 * Holds one named attribute returned for an owner. date is nullable, so a missing or null date
 * deserializes without error.
 */
using System;

namespace ZalteRio.Models.NonAuthentication
{
    public class AttributeDTOListResponse
    {
        public object id { get; set; }
        public int ownerId { get; set; }
        public string type { get; set; }
        public string name { get; set; }
        public string data { get; set; }
        public DateTime? date { get; set; }
    }
}
