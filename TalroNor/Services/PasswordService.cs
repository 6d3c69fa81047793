/*
 * Supports login and password flows. It normalizes a user name to a "CNS:"-prefixed form, checks
 * email syntax, reads a social-network flag from the SQLite key store, builds a change-password
 * request, and calls the non-authentication service to validate a reset token and perform the
 * reset. Failures are caught and turned into an empty string, false or null instead of being
 * thrown.
 */
using TalroNor.Interfaces;
using TalroNorSQLite;
using ZalteRio.Interfaces;
using TalroNor.CORE.Models.RequestObjects.MyProfile;
using ZalteRio.Models.RequestObjects.NonAuthentication;
using System;
using System.Net.Mail;
using System.Threading.Tasks;

namespace TalroNor.Services
{
    public class PasswordService : IPasswordService
    {
        private readonly INonAuthentication _nonAuthenticationService;

        /// <summary>
        /// Keeps the last CNSConverter result between calls.
        /// </summary>
        private string EmailAddress { get; set; }

        public PasswordService(INonAuthentication nonAuthenticationService)
        {
            _nonAuthenticationService = nonAuthenticationService;
        }

        public string CNSConverter(string EmailAddress)
        {
            try
            {
                // "admin" in any case is returned unchanged, e.g. "Admin" stays "Admin".
                if (EmailAddress.ToLower().Equals("admin"))
                {
                    this.EmailAddress = EmailAddress;
                    return this.EmailAddress;
                }
                // An existing prefix in any case is kept, so "cns:bob" is not prefixed twice.
                if (EmailAddress.ToLower().StartsWith("cns:"))
                {
                    this.EmailAddress = EmailAddress;
                    return this.EmailAddress;
                }
                this.EmailAddress = "CNS:" + EmailAddress;
            }
            catch (Exception e) { Console.WriteLine(e); }

            // A null input throws inside the try, so the previously stored value is returned.
            return this.EmailAddress;
        }

        public bool IsValidEmail(string EmailAddress)
        {
            try
            {
                var addr = new MailAddress(EmailAddress.Trim());
                return addr.Address == EmailAddress.Trim();
            }
            catch (Exception e) { Console.WriteLine(e); return false; }
        }

        public bool CanRecover(string EmailAddress)
        {
            // Null and "" give false, while whitespace such as " " gives true.
            return (EmailAddress ?? "").Length > 0;
        }

        public async Task<bool> IsFromSocialNetwork()
        {
            try
            {
                // The key holds text. A missing value or anything other than "true"/"false" (any
                // case) throws and gives false.
                return bool.Parse(await SelectFrom.GetKey("InactiveSocialNetwork"));
            }
            catch (Exception) { return false; }
        }

        public ChangePasswordRequest ComposeRequest(string new_password, string current_password)
        {
            return new ChangePasswordRequest
            {
                newPassword = new_password,
                oldPassword = current_password
            };
        }

        public async Task<string> ValidateResetPasswordToken(string resetToken)
        {
            try
            {
                // The token is passed in "token=value" form.
                var response = await _nonAuthenticationService.ValidateResetPasswordToken("token=" + resetToken);
                return response.userName ?? string.Empty;
            }
            catch (Exception e) { Console.WriteLine(e); return  string.Empty; }
        }

        public async Task<object> ExecuteResetPassword(string newPassword, string resetToken)
        {
            try
            {
                ResetPasswordDTO request = new ResetPasswordDTO() { NewPassword = newPassword, ResetToken = resetToken };
                // Returns the service response untyped, or null after any exception.
                return await _nonAuthenticationService.ResetPassword(request);
            }
            catch (Exception e) { Console.WriteLine(e); return null; }
        }
    }
}
