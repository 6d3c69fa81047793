/*
 * Defines an empty AttributesResponse and the Attributes block that LoginResponse carries: group
 * ids, an auth token, the last login date, an email and a provider.
 */
using System;
using System.Collections.Generic;

namespace ZalteRio.Models.NonAuthentication
{
    public class AttributesResponse
    {
    }

    public class Attributes
    {
        public List<int> PaxGroupIds { get; set; }

        public string AuthToken { get; set; }

        public DateTime? LAST_LOGIN_DATE { get; set; }

        public string email { get; set; }

        public string provider { get; set; }
    }
}
