/*
 * Declares single-value rules and rules that compare a value against a second one; both kinds
 * carry a ValidationMessage and a UIID string.
 */
namespace TalroNor.Validations
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        string UIID { get; set; }
        bool Check(T value);
    }

    public interface ICheckAgainstRule<T>
    {
        string ValidationMessage { get; set; }
        string UIID { get; set; }
        bool Check(T value, T against);
    }
}
