/*
 * Metadata for an item: id, type, timestamps, revision and locale, with Space and Environment as
 * link objects; missing timestamps stay DateTime.MinValue.
 */
using System;

namespace TalroNor.CORE.Models.Contentful.BaseTypes
{
   public class SysDTO
    {
        public SpaceDTO Space { get; set; }
        public string Id { get; set; }
        public string Type { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public EnvironmentDTO Environment { get; set; }
        public int Revision { get; set; }
        public string Locale { get; set; }
    }
}
