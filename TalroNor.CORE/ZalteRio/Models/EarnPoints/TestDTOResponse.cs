/*
 * Holds a full test with its sections, attempt limits, timing and the user's result. Data nests
 * from TestDTOResponse to SectionDTOResponse to QuestionDTOResponse to AnswerDTOResponse. All
 * dates are unparsed strings.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.EarnPoints
{
    public class TestDTOResponse
    {
        public int attemptId { get; set; }
        public bool canResume { get; set; }
        public string completionDate { get; set; }
        public string description { get; set; }
        public string endingInstructions { get; set; }
        public string fromDate { get; set; }
        public List<int> groupIds { get; set; }
        public int id { get; set; }
        public int maxAttempts { get; set; }
        public string name { get; set; }
        /// <summary>
        /// The result figures are stored as received and none is computed from another. So
        /// percentCorrect need not equal numberCorrect divided by numberOfQuestions.
        /// </summary>
        public int numberCorrect { get; set; }
        public int numberOfQuestions { get; set; }
        public int passingScore { get; set; }
        public int percentCorrect { get; set; }
        public int score { get; set; }
        public List<SectionDTOResponse> sections { get; set; }
        public string startingInstructions { get; set; }
        public string statusTypeCode { get; set; }
        public string takenDate { get; set; }
        public int takenTimeInMinutes { get; set; }
        public string testResultStatusTypeCode { get; set; }
        public string testScoreTypeCode { get; set; }
        public string testTypeCode { get; set; }
        public string thruDate { get; set; }
        /// <summary>
        /// timeLimitMinutes and takenTimeInMinutes are separate ints with no check between them.
        /// </summary>
        public int timeLimitMinutes { get; set; }
        public int weightedPercentage { get; set; }
        public int weightedScore { get; set; }
    }
}
