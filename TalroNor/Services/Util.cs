/*
 * Both public methods return the same kind of value: a fresh cryptographic random string from
 * RandomValue.
 */
using System;
using System.Security.Cryptography;

namespace TalroNor.Services
{
    /// <summary>
    /// Random values for OAuth requests: 32 random bytes, base64url-encoded.
    /// </summary>
    public static class Util
    {
        public static string GenerateState() => RandomValue();

        public static string GenerateNonce() => RandomValue();

        private static string RandomValue()
        {
            // 32 bytes encode to 44 base64 characters ending in one '='; trimming that pad leaves
            // 43.
            var bytes = new byte[32];
            // The generator is disposed after each value.
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            // Replacing + and / with - and _ and dropping the padding makes the value usable in
            // URLs without escaping.
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
