/*
 * Holds one question with its answer options, the required and maximum number of answers, media
 * and reference links, and a weight. SectionDTOResponse keeps a list of these.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.EarnPoints
{
    public class QuestionDTOResponse
    {
        public List<AnswerDTOResponse> answers { get; set; }
        public int id { get; set; }
        public int maxAnswers { get; set; }
        public string mediaUrl { get; set; }
        public string questionTypeCode { get; set; }
        public string referenceName { get; set; }
        public string referenceUrl { get; set; }
        public int requiredAnswers { get; set; }
        public int resultId { get; set; }
        public string text { get; set; }
        public int weight { get; set; }
    }
}
