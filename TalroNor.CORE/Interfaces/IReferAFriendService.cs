/*
 * Builds a referral URL string from a control number.
 */
namespace TalroNor.CORE.Interfaces
{
    public interface IReferAFriendService
    {
        string CreateURL(string control_number);
    }
}
