using TalroNor.CORE.Interfaces;
using ZalteRio.Commons;

namespace TalroNor.CORE.Services.ReferAFriend
{
    /// <summary>
    /// The link a friend opens to enrol with the member's referral code; the app routes it to
    /// RegisterStep1 with the text after "refCode=".
    /// </summary>
    public class ReferAFriendService : IReferAFriendService
    {
        public string CreateURL(string control_number) =>
            $"{Api.CONSUMER_BASE_URL}{Strings.PathAction().body}?refCode={control_number}";
    }
}
