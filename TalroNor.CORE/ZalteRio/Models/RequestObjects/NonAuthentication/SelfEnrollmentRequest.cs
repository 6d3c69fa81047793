/*
 * Defines the body sent for self-enrollment. SelfEnrollmentRequest groups one participant, one
 * user account and one email, plus lists of addresses, phones, attributes and program enrollments.
 * Each part is its own small class holding only the fields the request sets.
 * NonAuthenticationService.SelfEnrollment rewrites paxDTO.controlNum and sysUserDTO.sysUserName
 * before sending, so both parts must be non-null on that path.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.RequestObjects.NonAuthentication
{
    public class SelfEnrollmentRequest
    {
        public PaxDTORequest paxDTO { get; set; }
        public SysUserDTORequest sysUserDTO { get; set; }
        public EmailDTORequest emailDTO { get; set; }
        public List<AddressDTOListRequest> addressDTOList { get; set; }
        public List<PhoneDTOListRequest> phoneDTOList { get; set; }
        public List<AttributeDTOListRequest> attributeDTOList { get; set; }
        public List<ProgramEnrollmentDTOListRequest> programEnrollmentDTOList { get; set; }
    }

    public class PaxDTORequest
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string paxTypeCode { get; set; }
        public string controlNum { get; set; }
    }

    public class SysUserDTORequest
    {
        public string sysUserName { get; set; }
        public string password { get; set; }
    }

    public class EmailDTORequest
    {
        public string emailAddress { get; set; }
    }

    public class AddressDTOListRequest
    {
        public string zip { get; set; }
        public string address1 { get; set; }
        public string countryCode { get; set; }
        public string addressTypeCode { get; set; }
        public string code1Bypass { get; set; }
    }

    public class PhoneDTOListRequest
    {
        public string phone { get; set; }
        public string preferred { get; set; }
        public string phoneTypeCode { get; set; }
    }

    public class AttributeDTOListRequest
    {
        public string name { get; set; }
        /// <summary>
        /// data and date are object, so a caller may send a string, a date or null as the JSON
        /// value.
        /// </summary>
        public object data { get; set; }
        public object date { get; set; }
    }

    public class ProgramEnrollmentDTOListRequest
    {
        /// <summary>
        /// Each entry flags enrollment and terms acceptance for the program identified by
        /// programId.
        /// </summary>
        public bool hasAcceptedTermsAndConditions { get; set; }
        public bool isEnrolled { get; set; }
        public int programId { get; set; }
    }
}
