/*
 * FAQ entry with a text question and a rich text Answer; Type and Category stay untyped, and Site
 * is a raw JObject.
 */
using Contentful.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace TalroNor.CORE.Models.Contentful
{
    public class FAQDTO
    {
        public string Question { get; set; }
        public Document Answer { get; set; }
        public Object Type { get; set; }
        public Object Category { get; set; }
        public JObject Site { get; set; }
    }
}
