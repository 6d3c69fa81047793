using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace TalroNor.Services
{
    /// <summary>
    /// The claims of a JSON Web Token. Decode reads the payload only; the signature is not checked.
    /// </summary>
    public class JwtToken
    {
        public Dictionary<string, object> Payload { get; private set; }
        public string Subject => Payload.TryGetValue("sub", out var sub) ? sub?.ToString() : null;

        public static JwtToken Decode(string token)
        {
            // The payload is the middle part, base64url-encoded without padding.
            var part = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            part = part.PadRight(part.Length + (4 - part.Length % 4) % 4, '=');
            var json = Encoding.UTF8.GetString(Convert.FromBase64String(part));
            return new JwtToken { Payload = JsonConvert.DeserializeObject<Dictionary<string, object>>(json) };
        }
    }
}
