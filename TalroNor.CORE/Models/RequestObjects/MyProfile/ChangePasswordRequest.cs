/*
 * Password change request holding the new and old passwords as plain strings.
 */
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.RequestObjects.MyProfile
{
    public class ChangePasswordRequest
    {  
        public string newPassword { set; get; }

        public string oldPassword { set; get; }
    }
}
