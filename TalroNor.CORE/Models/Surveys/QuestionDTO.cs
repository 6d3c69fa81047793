/*
 * One survey question with its answer limits, weight and list of answers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.Surveys
{
    public class QuestionDTO
    {
        public QuestionDTO()
        {
        }

        public int Id { get; set; }

        public int ResultId { get; set; }

        public string QuestionTypeCode { get; set; }

        public string Text { get; set; }

        public string ReferenceUrl { get; set; }

        public string ReferenceName { get; set; }

        public string MediaUrl { get; set; }

        public int MaxAnswers { get; set; }

        public int RequiredAnswers { get; set; }

        public int Weight { get; set; }

        public List<AnswerDTO> Answers { get; set; }

        /// <summary>
        /// JsonIgnore keeps IsAnswered out of JSON in both directions, so it is local state that
        /// starts false on every deserialized question.
        /// </summary>
        [JsonIgnore]
        public bool IsAnswered { get; set; }
    }

}
