/*
 * Result of validating a reset-password token: the matching user name and email.
 */
namespace ZalteRio.Models.RequestObjects.NonAuthentication
{
    public class ValidTokenDTO
    {
        public string userName { get; set; }
        public string email { get; set; }
    }
}
