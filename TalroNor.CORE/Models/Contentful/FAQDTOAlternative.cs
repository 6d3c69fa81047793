/*
 * Plain-text question and answer with a ShowAnswer flag.
 */
namespace TalroNor.CORE.Models.Contentful
{
    public class FAQDTOAlternative
    {
        public string Question { get; set; }

        public string Answer { get; set; }

        public bool ShowAnswer  { get; set; }
    }
}
