/*
 * Holds Type, Id and LinkType; SpaceDTO and EnvironmentDTO wrap it as Sys.
 */
using System;

namespace TalroNor.CORE.Models.Contentful.BaseTypes
{
    public class LinkSysDTO
    {
        public String Type { get; set; }
        public String Id { get; set; }
        public string LinkType { get; set; }
    }
}
