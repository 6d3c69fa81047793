/*
 * One section of a test: name, description and instructions, with flags for showing them, plus its
 * questions. numberOfQuestions is stored on its own and is not counted from questions.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.EarnPoints
{
    public class SectionDTOResponse
    {
        public string description { get; set; }
        public int id { get; set; }
        public string instructions { get; set; }
        public string name { get; set; }
        public int numberOfQuestions { get; set; }
        public List<QuestionDTOResponse> questions { get; set; }
        public bool showInstructions { get; set; }
        public bool showName { get; set; }
    }

}
