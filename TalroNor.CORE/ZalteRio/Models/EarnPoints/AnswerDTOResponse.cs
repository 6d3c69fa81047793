/*
 * Holds one answer option for a question: its text, its weight, and flags for whether it is
 * correct or was selected. QuestionDTOResponse keeps a list of these in its answers property.
 */
namespace ZalteRio.Models.EarnPoints
{
    public class AnswerDTOResponse
    {
        public bool correct { get; set; }
        public int id { get; set; }
        public bool isCorrect { get; set; }
        public int nextSectionId { get; set; }
        public int resultId { get; set; }
        public bool selected { get; set; }
        public string text { get; set; }
        public bool userProvided { get; set; }
        public string userResponse { get; set; }
        public bool userSelected { get; set; }
        public int weight { get; set; }
    }
}
