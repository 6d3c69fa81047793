/*
 * Returns, from platform-specific code, the string produced by GetSHA1.
 */
namespace TalroNor.Interfaces
{
    public interface ISignatureDependency
    {
        string GetSHA1();
    }
}
