/*
 * Promotion tile used by the home page. It uses the member names of Item and
 * ProgramResourceDescriptorMetaDataDTOResponse but different types: fields those types hold as
 * object or DateTime are mostly strings here.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.HomePage
{
    public class PromotionTileResponse
    {
        public string businessName { get; set; }
        /// <summary>
        /// displayValues is typed as DisplayValueResponse here, while the EarnPoints tile types
        /// hold a list of object.
        /// </summary>
        public List<DisplayValueResponse> displayValues { get; set; }
        /// <summary>
        /// endDate and startDate are strings, so they must be parsed before any date comparison.
        /// </summary>
        public string endDate { get; set; }
        public bool gameBased { get; set; }
        public string location { get; set; }
        public string locationName { get; set; }
        /// <summary>
        /// locationPaxGroupId and paxGroupId are non-nullable ints, so an unset value reads as 0.
        /// </summary>
        public int locationPaxGroupId { get; set; }
        public int paxGroupId { get; set; }
        public string programCode { get; set; }
        public int promoId { get; set; }
        public string promoName { get; set; }
        public string promotionTypeCode { get; set; }
        public string roleCode { get; set; }
        public string roleDesc { get; set; }
        public string siteUrl { get; set; }
        public string startDate { get; set; }
        public string statusTypeCode { get; set; }
        public string tileBackgroundFilename { get; set; }
        public string tileBackgroundPath { get; set; }
        public string tileForegroundFilename { get; set; }
        public string tileForegroundPath { get; set; }
        public string tileMetricOne { get; set; }
        public string tileMetricOneDescription { get; set; }
        public string tileMetricTwo { get; set; }
        public string tileMetricTwoDescription { get; set; }
        public string tileTitle { get; set; }
    }
}
