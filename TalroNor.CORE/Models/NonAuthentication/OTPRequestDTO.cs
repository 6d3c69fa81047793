/*
 * Request for a one-time passcode, mapped to camel-case JSON keys by attribute.
 */
using System;
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.NonAuthentication
{
    public class OTPRequestDTO
    {
        [JsonProperty("methodId")]
        public int MethodId { get; set; }

        [JsonProperty("paxId")]
        public int PaxId { get; set; }

        /// <summary>
        /// Recipient and MaskedRecipient are separate values, and nothing here derives the masked
        /// form from the full one.
        /// </summary>
        [JsonProperty("recipient")]
        public string Recipient { get; set; }

        [JsonProperty("maskedRecipient")]
        public string MaskedRecipient { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// The campaign tracking fields are plain strings that stay null unless set.
        /// </summary>
        [JsonProperty("utmCampaign")]
        public string UtmCampaign { get; set; }

        [JsonProperty("utmId")]
        public string UtmId { get; set; }

        [JsonProperty("requestFrom")]
        public string RequestFrom { get; set; }

    }
}
