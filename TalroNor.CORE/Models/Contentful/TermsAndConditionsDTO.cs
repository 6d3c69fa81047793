/*
 * Terms entry where Terms and Site stay untyped, TermsMobile is rich text read from termsMobile,
 * and Name is plain text.
 */
using System;
using Contentful.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalroNor.CORE.Models.Contentful
{
    public class TermsAndConditionsDTO
    {
        public Object Terms { get; set; }
        public Object Site { get; set; }

        [JsonProperty(PropertyName = "termsMobile")]
        public Document TermsMobile { get; set; }
        public String Name { get; set; }
    }
}
