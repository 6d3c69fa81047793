/*
 * Carries one survey answer as a plain data object with no behavior: its text, the user's
 * response, selection and correctness flags, a weight and the id of the section that follows.
 */
namespace TalroNor.CORE.Models.Surveys
{
    public class AnswerDTO
    {
        public int Id { get; set; }
        public int ResultId { get; set; }
        public string Text { get; set; }
        public string UserResponse { get; set; }
        public bool UserProvided { get; set; }
        public bool UserSelected { get; set; }
        public bool IsCorrect { get; set; }
        public int Weight { get; set; }
        public int NextSectionId { get; set; }
        public bool Selected { get; set; }
        public bool Correct { get; set; }
    }
}
