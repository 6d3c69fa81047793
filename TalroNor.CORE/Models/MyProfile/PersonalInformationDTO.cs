/*
 * Groups a user's profile into one object: personal details, phone, email and address lists, and
 * enrollment information, all as ZalteRio model types.
 */
using System.Collections.Generic;
using ZalteRio.Models.MyProfile;
using ZalteRio.Models.NonAuthentication;

namespace TalroNor.CORE.Models.MyProfile
{
    public class PersonalInformationDTO
    {
        public PaxDTO UserPersonalInformation { get; set; }

        public List<ProfilePhonesResponse> UserPhoneNumbers { get; set; }

        public List<ProfileMailsResponse> UserEmailAccounts { get; set; }

        public List<ProfileAddressesResponse> UserAddresses { get; set; }

        public EnrollmentResponse UserEnrollmentInformation { get; set; }
    }
}
