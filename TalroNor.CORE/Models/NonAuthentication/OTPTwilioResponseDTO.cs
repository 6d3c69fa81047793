/*
 * Passcode send result: id, provider name and status, all as strings.
 */
namespace TalroNor.CORE.Models.NonAuthentication
{
    public class OTPTwilioResponseDTO
    {
        public string Id { get; set; }
        public string Provider { get; set; }
        public string Status { get; set; }
    }
}
