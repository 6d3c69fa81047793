/*
 * Basic user details as strings, plus DateOfBirth, which stays DateTime.MinValue when unset.
 */
using System;

namespace TalroNor.CORE.Models.MyProfile
{
   public class UserPersonalInformationDTO
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }      
        public string ZipCode { get; set; }
        public DateTime DateOfBirth { get; set; }
    }
}
