/*
 * Basic user profile whose picture is held as a Uri, not a string.
 */
using System;
namespace TalroNor.CORE.Models.NonAuthentication
{
    public class UserProfile
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public Uri Picture { get; set; }
    }
}
