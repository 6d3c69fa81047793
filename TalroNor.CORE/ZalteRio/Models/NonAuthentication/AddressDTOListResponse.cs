/*
 * Holds one address entry returned for a participant. Only paxId, zip, countryCode, code1Bypass
 * and addressTypeCode are typed. The other fields are object, so they take whatever JSON value
 * arrives, null included, and callers must convert them before use. SelfEnrollmentResponse holds a
 * list of these entries.
 */
namespace ZalteRio.Models.NonAuthentication
{
    public class AddressDTOListResponse
    {
        public object addressId { get; set; }
        public int paxId { get; set; }
        public object address1 { get; set; }
        public object address2 { get; set; }
        public object address3 { get; set; }
        public object address4 { get; set; }
        public object address5 { get; set; }
        public object address6 { get; set; }
        public object city { get; set; }
        public object state { get; set; }
        public string zip { get; set; }
        public object zip4 { get; set; }
        public object zip2 { get; set; }
        public string countryCode { get; set; }
        public string code1Bypass { get; set; }
        public object code1Status { get; set; }
        public string addressTypeCode { get; set; }
        public object preferred { get; set; }
    }
}
