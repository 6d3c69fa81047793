using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace TalroNor.Validations
{
    /// <summary>
    /// Base of the rules below; text rules read the value through ToString (null as empty).
    /// </summary>
    public abstract class ValidationRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }
        public string UIID { get; set; }
        public abstract bool Check(T value);
        protected static string Text(T value) => value?.ToString() ?? string.Empty;
    }

    public class IsNotNullOrEmptyRule<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Text(value).Length > 0;
    }

    /// <summary>
    /// Passes when the value equals the current value of the referenced field.
    /// </summary>
    public class IsEqualToReference<T> : ValidationRule<T> where T : IComparable
    {
        public ValidatableObject<T> Reference { get; }
        public IsEqualToReference(ref ValidatableObject<T> reference) => Reference = reference;
        public override bool Check(T value) => Equals(value, Reference.Value);
    }

    public class IsValidEmailAddress<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Regex.IsMatch(Text(value).Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    public class IsTenCharsMinimum<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Text(value).Length >= 10;
    }

    public class ItHasAtLeastOneDigit<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Text(value).Any(char.IsDigit);
    }

    public class ItHasAtLeastOneLowerCaseCharacter<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Text(value).Any(char.IsLower);
    }

    public class ItHasAtLeastOneUpperCaseCharacter<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Text(value).Any(char.IsUpper);
    }

    public class ItHasAtLeastOneSpecialCharacter<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Text(value).Any(c => !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c));
    }

    /// <summary>
    /// Counts the characters left after trimming, so blanks alone do not pass.
    /// </summary>
    public class IsValidLength<T> : ValidationRule<T>
    {
        public int MinimumCharactersAllowed { get; set; } = 1;
        public override bool Check(T value) => Text(value).Trim().Length >= MinimumCharactersAllowed;
    }

    /// <summary>
    /// Passes for a date of birth at least 18 years before today.
    /// </summary>
    public class IsBirthdayValidRule<T> : ValidationRule<T>
    {
        public override bool Check(T value) => value is DateTime birthday && birthday.Date <= DateTime.Today.AddYears(-18);
    }

    /// <summary>
    /// A ten-digit number, optionally written as (555) 555-5555, 555-555-5555 or 555.555.5555.
    /// </summary>
    public class IsValidMobilePhoneNumberRule<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Regex.IsMatch(Text(value).Trim(), @"^\(?\d{3}\)?[-. ]?\d{3}[-. ]?\d{4}$");
    }

    public class IsValidFiveDigitZipCodeRule<T> : ValidationRule<T>
    {
        public override bool Check(T value) => Regex.IsMatch(Text(value), @"^\d{5}$");
    }
}
