/*
 * Password reset request carrying email and userName as plain strings.
 */
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.NonAuthentication
{
    public class ForgotPasswordRequest
    {
        public string email { set; get; }
        public string userName { set; get; }
    }
}
