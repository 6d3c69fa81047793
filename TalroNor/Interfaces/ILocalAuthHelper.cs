/*
 * Supplies, from platform code, the text for a local authentication label.
 */
namespace TalroNor.Dependencies
{
    public interface ILocalAuthHelper
    {
        string GetLocalAuthLabelText();
    }
}
