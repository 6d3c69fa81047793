/*
 * Login body holding a user name and password. NonAuthenticationService.Login rewrites userName
 * before posting it.
 */
namespace ZalteRio.Models.RequestObjects
{
    public class UserLoginCredentials
    {
        public string userName { get; set; }
        public string password { get; set; }
    }
}
