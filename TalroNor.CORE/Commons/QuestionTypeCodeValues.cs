/*
 * Lists the five question type codes, such as MULTIPLE_CHOICE and SCALE, as upper-case strings.
 */
namespace TalroNor.CORE.Commons
{
    public static class QuestionTypeCodeValues
    {
        public const string MultipleChoice = "MULTIPLE_CHOICE";
        public const string MultipleOne = "MULTIPLE_ONE";
        public const string TrueFalse = "TRUE_FALSE";
        public const string Scale = "SCALE";
        public const string UserResponse = "USER_RESPONSE";
    }

}
