/*
 * Gender codes numbered 1 to 6 explicitly, so default value 0 names no member.
 */
namespace TalroNor.Common.Enums
{
    public enum GenderEnum
    {
        Male = 1,
        Female = 2,
        Other = 3,
        NotSpecified = 4,
        PreferNotToSay = 5,
        Unspecified = 6
    }
}
