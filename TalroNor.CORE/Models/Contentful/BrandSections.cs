/*
 * Maps a brand entry, with each property bound by JsonProperty to its camelCase key: a name, four
 * image variants as Contentful assets, a brand site link and two flags.
 */
using Contentful.Core.Models;
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.Contentful
{
    public class BrandSections
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "colorImage")]
        public Asset ColorImage { get; set; }

        [JsonProperty(PropertyName = "whiteImage")]
        public Asset WhiteImage { get; set; }

        [JsonProperty(PropertyName = "darkImage")]
        public Asset DarkImage { get; set; }

        [JsonProperty(PropertyName = "blueImage")]
        public Asset BlueImage { get; set; }

        /// <summary>
        /// Both flags are bool, so a missing key leaves them false.
        /// </summary>
        [JsonProperty(PropertyName = "showOnHomeScreen")]
        public bool ShowOnHomeScreen { get; set; }

        [JsonProperty(PropertyName = "isPartner")]
        public bool IsPartner { get; set; }

        [JsonProperty(PropertyName = "brandSiteLink")]
        public string BrandSiteLink { get; set; }


    }
}
