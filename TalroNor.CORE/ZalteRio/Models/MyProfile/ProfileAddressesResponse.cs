/*
 * One postal address of a participant: six address lines, city, state, country, zip in three
 * parts, plus a type code, a preferred marker and the code1 fields.
 */
namespace ZalteRio.Models.MyProfile
{
    public class ProfileAddressesResponse
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string address4 { get; set; }
        public string address5 { get; set; }
        public string address6 { get; set; }
        /// <summary>
        /// addressId and paxId are non-nullable ints and read as 0 when unset.
        /// </summary>
        public int addressId { get; set; }
        public string addressTypeCode { get; set; }
        public string city { get; set; }
        public string code1Bypass { get; set; }
        public string code1Status { get; set; }
        public string countryCode { get; set; }
        public int paxId { get; set; }
        /// <summary>
        /// preferred is a string, not a bool, as in the mail and phone types.
        /// </summary>
        public string preferred { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
        public string zip2 { get; set; }
        public string zip4 { get; set; }
    }
}
