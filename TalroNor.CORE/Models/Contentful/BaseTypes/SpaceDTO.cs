/*
 * Wraps a LinkSysDTO as Sys; SysDTO uses it for Space.
 */
namespace TalroNor.CORE.Models.Contentful.BaseTypes
{
   public class SpaceDTO
    {
        public LinkSysDTO Sys { get; set; }
    }
}
