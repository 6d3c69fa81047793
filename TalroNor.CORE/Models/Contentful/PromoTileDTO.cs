/*
 * Pairs a numeric PromotionID with an untyped Image value.
 */
using System;
namespace TalroNor.CORE.Models.Contentful
{
    public class PromoTileDTO
    {
        public int PromotionID { get; set; }
        public Object Image { get; set; }
    }
}
