/*
 * Describes one purchased certificate read from camel-case JSON, with the original owner's name in
 * a nested NameDTO. Every property uses Required.Default, so a missing key raises no error:
 * reference fields stay null and value fields keep 0 or false. Dates arrive as strings and stay
 * strings, so no date parsing happens here.
 */
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.MyRewards.ActivitySummary
{
    public class PurchasedCertificatesResponse
    {
        /// <summary>
        /// This is kept as raw text, and callers must parse it if they need a date.
        /// </summary>
        [JsonProperty(PropertyName = "activationDate", Required = Required.Default)]
        public string ActivationDate { set; get; }

        /// <summary>
        /// A double, unlike the integer purchasePrice, so fractional amounts are kept.
        /// </summary>
        [JsonProperty(PropertyName = "amount", Required = Required.Default)]
        public double Amount { set; get; }

        [JsonProperty(PropertyName = "categoryId", Required = Required.Default)]
        public int CategoryIdentifier { set; get; }

        [JsonProperty(PropertyName = "code", Required = Required.Default)]
        public string Code { set; get; }

        [JsonProperty(PropertyName = "description", Required = Required.Default)]
        public string Description { set; get; }

        [JsonProperty(PropertyName = "expirationDate", Required = Required.Default)]
        public string ExpirationDate { set; get; }

        [JsonProperty(PropertyName = "id", Required = Required.Default)]
        public int Identifier { set; get; }

        /// <summary>
        /// isTransferable and transferable are bound to two separate JSON keys and are never
        /// reconciled here; each is set only from its own key.
        /// </summary>
        [JsonProperty(PropertyName = "isTransferable", Required = Required.Default)]
        public bool IsTransferable { set; get; }

        [JsonProperty(PropertyName = "issuedDate", Required = Required.Default)]
        public string IssuedDate { set; get; }

        [JsonProperty(PropertyName = "issuedToPaxId", Required = Required.Default)]
        public string IssuedToPaxIdentifier { set; get; }

        [JsonProperty(PropertyName = "multipleVariantsExist", Required = Required.Default)]
        public bool MultipleVariantsExist { set; get; }

        [JsonProperty(PropertyName = "name", Required = Required.Default)]
        public string Name { set; get; }

        /// <summary>
        /// Null when the JSON has no originalOwner object.
        /// </summary>
        [JsonProperty(PropertyName = "originalOwner", Required = Required.Default)]
        public NameDTO OriginalOwner { set; get; }

        [JsonProperty(PropertyName = "purchasePrice", Required = Required.Default)]
        public int PurchasePrice { set; get; }

        [JsonProperty(PropertyName = "redemptionDate", Required = Required.Default)]
        public string RedemptionDate { set; get; }

        [JsonProperty(PropertyName = "redemptionTreatmentId", Required = Required.Default)]
        public int RedemptionTreatmentIdentifier { set; get; }

        [JsonProperty(PropertyName = "status", Required = Required.Default)]
        public string Status { set; get; }

        [JsonProperty(PropertyName = "transferable", Required = Required.Default)]
        public bool Transferable { set; get; }
    }

    // 2nd level objects
    public class NameDTO
    {
        /// <summary>
        /// Nested name object, whose two parts are optional under Required.Default.
        /// </summary>
        [JsonProperty(PropertyName = "firstName", Required = Required.Default)]
        public string FirstName { set; get; }

        [JsonProperty(PropertyName = "lastName", Required = Required.Default)]
        public string LastName { set; get; }
    }
}
