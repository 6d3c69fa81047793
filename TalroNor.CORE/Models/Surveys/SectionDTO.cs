/*
 * Holds one test section's text, the flags for showing its name and instructions, and its
 * questions. NumberOfQuestions is a separate value and is not computed from Questions here.
 */
using System.Collections.Generic;

namespace TalroNor.CORE.Models.Surveys
{
    /// <summary>
    /// A section of a test, holding its questions.
    /// </summary>
    public class SectionDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Instructions { get; set; }
        public int NumberOfQuestions { get; set; }
        public bool ShowInstructions { get; set; }
        public bool ShowName { get; set; }
        public List<QuestionDTO> Questions { get; set; }
    }
}
