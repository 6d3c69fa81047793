/*
 * Empty marker interface; it declares no members.
 */
namespace ZalteRio.Interfaces
{
    public interface IGeneralAuthentication
    {
    }
}
