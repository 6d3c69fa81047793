/*
 * Describes one promotion tile: program and promo identifiers, start and end dates, tile title,
 * metrics and images, and role and location data. Its members match Item in
 * PromotionTileListDTOResponse.cs name for name and type for type. The two are still separate
 * types, so a value of one can only become the other by copying each property.
 */
using System;
using System.Collections.Generic;

namespace ZalteRio.Models.EarnPoints
{
    public class ProgramResourceDescriptorMetaDataDTOResponse
    {
        /// <summary>
        /// Properties typed object accept any value, so callers must check the runtime type before
        /// using businessName, siteUrl, the tile metrics, roleCode or the location fields.
        /// </summary>
        public object businessName { get; set; }
        public int promoId { get; set; }
        public string programCode { get; set; }
        public string promoName { get; set; }
        /// <summary>
        /// startDate and endDate are DateTime here. PromotionTileResponse keeps the same two
        /// members as strings.
        /// </summary>
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public object siteUrl { get; set; }
        public string tileTitle { get; set; }
        public object tileMetricOne { get; set; }
        public object tileMetricTwo { get; set; }
        public object tileMetricOneDescription { get; set; }
        public object tileMetricTwoDescription { get; set; }
        public string tileForegroundPath { get; set; }
        public object tileForegroundFilename { get; set; }
        public string tileBackgroundPath { get; set; }
        public string tileBackgroundFilename { get; set; }
        public string promotionTypeCode { get; set; }
        public string statusTypeCode { get; set; }
        public bool gameBased { get; set; }
        /// <summary>
        /// displayValues is a list of object. PromotionTileResponse types the same list as
        /// DisplayValueResponse.
        /// </summary>
        public List<object> displayValues { get; set; }
        public object roleCode { get; set; }
        public object roleDesc { get; set; }
        public object location { get; set; }
        public object locationName { get; set; }
        public object locationPaxGroupId { get; set; }
        public object paxGroupId { get; set; }
    }
}
