/*
 * Objects with a settable IsValid flag and a Validate call whose keepState argument defaults to
 * true.
 */
namespace TalroNor.AppCore.Abstractions
{
    public interface IValidity
    {
        bool IsValid { get; set; }
        bool Validate(bool keepState = true);
    }
}
