/*
 * Request body for resetting a password: the reset token, the new password and the user name,
 * serialized under lowercase JSON keys. NonAuthenticationService.ResetPassword sends it with PUT.
 */
namespace ZalteRio.Models.RequestObjects.NonAuthentication
{
    public class ResetPasswordDTO
    {
        [Newtonsoft.Json.JsonProperty("resetToken")]
        public string ResetToken { get; set; }

        [Newtonsoft.Json.JsonProperty("newPassword")]
        public string NewPassword { get; set; }

        [Newtonsoft.Json.JsonProperty("userName")]
        public string UserName { get; set; }
    }
}
