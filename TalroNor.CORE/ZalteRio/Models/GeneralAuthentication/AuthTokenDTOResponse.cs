/*
 * Wraps a single auth token string, with no expiry or type data kept alongside it.
 */
namespace ZalteRio.Models.GeneralAuthentication
{
    public class AuthTokenDTOResponse
    {
        public string authToken { get; set; }
    }
}
