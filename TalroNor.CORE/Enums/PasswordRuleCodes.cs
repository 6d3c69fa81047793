/*
 * Lists 18 password rule codes, valued 0 to 17. They form three runs of six that name the same
 * checks in the same order: not empty, minimum length, upper case, lower case, digit and special
 * character.
 */
namespace TalroNor.CORE.Enums
{
	public enum PasswordRuleCodes
	{
		NotEmpty,
		CharsMinimum,
		HasUppercase,
		HasLowercase,
		HasDigit,
		HasSpecialChar,
		ARValidPasswordNotEmpty,
		ARValidPasswordMinChars,
		ARValidPasswordNoUpRule,
		ARValidPasswordNoLowRule,
		ARValidPasswordNoDigit,
		ARValidPasswordNoSpecialRule,
		IsNotNullOrEmptyRule,
		TenCharsMinimum,
		ItHasAtLeastOneUpperCaseCharacter,
		ItHasAtLeastOneLowerCaseCharacter,
		ItHasAtLeastOneDigit,
		ItHasAtLeastOneSpecialCharacter,
	}
}
