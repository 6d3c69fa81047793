/*
 * Summary of one test for a list view, with no sections. It counts questions in numberQuestions,
 * where TestDTOResponse uses numberOfQuestions, and uses typeCode rather than testTypeCode. Its
 * members match AvailableSurveyResponse one for one.
 */
namespace ZalteRio.Models.EarnPoints
{
    public class TestItemDTOResponse
    {
        public int attemptId { get; set; }
        public bool canResume { get; set; }
        public string completionDate { get; set; }
        public string description { get; set; }
        public string fromDate { get; set; }
        public int id { get; set; }
        public string name { get; set; }
        public int numberCorrect { get; set; }
        public int numberQuestions { get; set; }
        public int percentCorrect { get; set; }
        public int score { get; set; }
        public string statusTypeCode { get; set; }
        public string takenDate { get; set; }
        public int takenTimeInMinutes { get; set; }
        public string testResultStatusTypeCode { get; set; }
        public string thruDate { get; set; }
        public string typeCode { get; set; }
    }
}
