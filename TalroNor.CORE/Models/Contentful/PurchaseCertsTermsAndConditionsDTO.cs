/*
 * Maps a promotion's terms entry, with each property bound to its camelCase JSON key: promotion
 * name, rich text checkout notes and terms, and a type string.
 */
using Contentful.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace TalroNor.CORE.Models.Contentful
{
    public class PurchaseCertsTermsAndConditionsDTO
    {

        [JsonProperty(PropertyName = "promotionName")]
        public string PromotionName { get; set; }

        [JsonProperty(PropertyName = "checkoutNotes")]
        public Document CheckoutNotes { get; set; }

        [JsonProperty(PropertyName = "termsAndConditions")]
        public Document TermsAndConditions { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    }
}
