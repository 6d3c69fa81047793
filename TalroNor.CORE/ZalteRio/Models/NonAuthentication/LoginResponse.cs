/*
 * Maps the result of a login: the auth token, user name, roles, allowed operations, the
 * participant as a PaxDTO, account flags, impersonation details and an Attributes block.
 * NonAuthenticationService.Login and SocialMediaLogin both return it.
 */
using ZalteRio.Models.MyProfile;
using System.Collections.Generic;

namespace ZalteRio.Models.NonAuthentication
{
    public class LoginResponse
    {
        public string authToken { get; set; }
        public string userName { get; set; }
        public List<string> roles { get; set; }
        public List<string> operations { get; set; }
        public PaxDTO pax { get; set; }
        public bool locked { get; set; }
        public bool impersonated { get; set; }
        public object impersonatorPax { get; set; }
        public List<object> impersonatorRoles { get; set; }
        public List<object> impersonatorOperations { get; set; }
        public string environment { get; set; }
        public List<string> events { get; set; }
        public Attributes attributes { get; set; }
        public bool newUser { get; set; }
    }
}
