/*
 * Summary row for a test, with result fields like those of TestDTO but no sections or answer
 * limits. Its question count is named NumberQuestions.
 */
using System;
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.Surveys
{
    public class TestItemDTO
    {
        public TestItemDTO()
        {
        }

        public int Id { get; set; }

        public int AttemptId { get; set; }

        public string TypeCode { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool CanResume { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ThruDate { get; set; }

        public DateTime TakenDate { get; set; }

        public DateTime CompletionDate { get; set; }

        public int TakenTimeInMinutes { get; set; }

        public int NumberCorrect { get; set; }

        public int NumberQuestions { get; set; }

        public double PercentCorrect { get; set; }

        public double Score { get; set; }

        public string StatusTypeCode { get; set; }

        public string TestResultStatusTypeCode { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of JSON in both directions, so it must be filled locally;
        /// nothing here derives it from CompletionDate.
        /// </summary>
        [JsonIgnore]
        public string CompletionDateFormatted { get; set; }

    }

}
