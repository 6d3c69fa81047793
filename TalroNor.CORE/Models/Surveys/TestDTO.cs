/*
 * Full test definition with its attempt results and sections. Its scores, counts and dates are
 * stored as given, and none is derived from the others here.
 */
using System;
using System.Collections.Generic;

namespace TalroNor.CORE.Models.Surveys
{
    public class TestDTO
    {
        public TestDTO()
        {
        }

        public int Id { get; set; }

        public int AttemptId { get; set; }

        public string TestTypeCode { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int TimeLimitMinutes { get; set; }

        public bool CanResume { get; set; }

        public string StartingInstructions { get; set; }

        public string EndingInstructions { get; set; }

        /// <summary>
        /// TakenDate, CompletionDate, FromDate and ThruDate are non-nullable DateTime values, so an
        /// unset date reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime TakenDate { get; set; }

        public DateTime CompletionDate { get; set; }

        public int TakenTimeInMinutes { get; set; }

        public int NumberOfQuestions { get; set; }

        public int NumberCorrect { get; set; }

        /// <summary>
        /// PercentCorrect is stored, not computed from NumberCorrect and NumberOfQuestions, so the
        /// two can disagree if only one is set.
        /// </summary>
        public double PercentCorrect { get; set; }

        public double WeightedScore { get; set; }

        public double WeightedPercentage { get; set; }

        public double Score { get; set; }

        public string StatusTypeCode { get; set; }

        public string TestResultStatusTypeCode { get; set; }

        public int MaxAttempts { get; set; }

        public string TestScoreTypeCode { get; set; }

        public double PassingScore { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ThruDate { get; set; }

        public List<SectionDTO> Sections { get; set; }

        public List<int> GroupIds { get; set; }
    }
}
