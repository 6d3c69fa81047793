/*
 * Mirrors SelfEnrollmentRequest on the response side. It pairs the participant's PaxDTO with the
 * user account, email, address, phone, attribute and program-enrollment records that come back for
 * them.
 */
using ZalteRio.Models.MyProfile;
using System.Collections.Generic;

namespace ZalteRio.Models.NonAuthentication
{
    public class SelfEnrollmentResponse
    {
        public PaxDTO paxDTO { get; set; }
        public SysUserDTOResponse sysUserDTO { get; set; }
        public EmailDTOResponse emailDTO { get; set; }
        public List<AddressDTOListResponse> addressDTOList { get; set; }
        public List<PhoneDTOListResponse> phoneDTOList { get; set; }
        public List<AttributeDTOListResponse> attributeDTOList { get; set; }
        public List<EnrollmentResponse> programEnrollmentDTOList { get; set; }
    }
}
