/*
 * Holds a participant's email record. emailId and verificationCode are object, and preferred
 * arrives as a string rather than a boolean.
 */
using System;

namespace ZalteRio.Models.NonAuthentication
{
    public class EmailDTOResponse
    {
        public Object emailId { get; set; }
        public int paxId { get; set; }
        public string emailAddress { get; set; }
        public string preferred { get; set; }
        public string emailTypeCode { get; set; }
        public object verificationCode { get; set; }
    }
}
