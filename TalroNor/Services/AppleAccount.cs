/*
 * Builds an account record from a sign-in callback's parameters. The id_token value is decoded as
 * a JWT. The user id and the optional email and name claims are read from its payload, and the raw
 * token strings fill the token fields.
 */
using System.Collections.Generic;

namespace TalroNor.Services
{
    public class AppleAccount
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
        public JwtToken IdToken { get; set; }
        public string RealUserStatus { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }

        /// <summary>
        /// Throws KeyNotFoundException when parameters has no "id_token", because that key is
        /// indexed before any ContainsKey check. Missing claims or a missing refresh_token just
        /// leave those properties null.
        /// </summary>
        public static AppleAccount FromParameters(Dictionary<string, string> parameters)
        {        
            var jwtIdToken = JwtToken.Decode(parameters["id_token"]);

            return new AppleAccount()
            {
                IdToken = jwtIdToken,
                UserId = jwtIdToken.Subject,
                Email = jwtIdToken.Payload.ContainsKey("email") ? jwtIdToken.Payload["email"]?.ToString() : null,
                GivenName = jwtIdToken.Payload.ContainsKey("name") ? jwtIdToken.Payload["name"]?.ToString() : null,
                FamilyName = jwtIdToken.Payload.ContainsKey("family_name") ? jwtIdToken.Payload["family_name"]?.ToString() : null,
                AccessToken = parameters.ContainsKey("id_token") ? parameters["id_token"] : null,
                RefreshToken = parameters.ContainsKey("refresh_token") ? parameters["refresh_token"] : null
            };
        }
    }
}
