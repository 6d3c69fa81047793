/*
 * Holds a consumer's profile fields, mapped by Json.NET attributes to camel-case JSON keys. The
 * empty constructor sets nothing, so every field keeps its default until assigned.
 */
using System;
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.MyProfile
{
    public class ConsumerVerifyProfileDTO
    {
        public ConsumerVerifyProfileDTO()
        {
        }

        [JsonProperty("id")]
        public Int64 Id { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("mobilePhone")]
        public string MobilePhone { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so it stays DateTime.MinValue when unset. dobData below
        /// is a separate string and is not derived from it.
        /// </summary>
        [JsonProperty("dobDate")]
        public DateTime DobDate { get; set; }

        [JsonProperty("dobData")]
        public string DobData { get; set; }

        [JsonProperty("authorizeSms")]
        public string AuthorizeSms { get; set; }


    }
}
