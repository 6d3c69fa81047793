/*
 * Builds a ChangePasswordRequest from the new and current passwords, and asynchronously runs a
 * reset from a new password and a reset token.
 */
using System.Threading.Tasks;
using TalroNor.CORE.Models.RequestObjects.MyProfile;

namespace TalroNor.Interfaces
{
    public interface IPasswordService
    {
        ChangePasswordRequest ComposeRequest(string new_password, string current_password);
        Task<object> ExecuteResetPassword(string newPassword, string resetToken);
    }
}
