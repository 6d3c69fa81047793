/*
 * Wraps a LinkSysDTO as Sys; SysDTO uses it for Environment.
 */
namespace TalroNor.CORE.Models.Contentful.BaseTypes
{
   public class EnvironmentDTO
    {
        public LinkSysDTO Sys { get; set; }
    }
}
