/*
 * Safety text per brand with rich text Content, an untyped JContainer Site and an Order; only
 * IdForHCP is renamed, and it is read from idForHcp.
 */
using Contentful.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalroNor.CORE.Models.Contentful
{
    public class ImportantSafetyInformationDTO
    {

        public string Brand { get; set; }

        public Document Content { get; set; }

        public JContainer Site { get; set; }

        public int Order {get;set;}

        [JsonProperty(PropertyName = "idForHcp")]
        public string IdForHCP { get; set; }

    }
}
