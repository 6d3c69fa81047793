/*
 * Mirrors a paged JSON result: paging counters next to items, a list of nested AttributeItem
 * records. The property names already use the JSON's lower camel case, so no mapping attributes
 * are needed.
 */
using System.Collections.Generic;
namespace TalroNor.CORE.Models.MyProfile
{
    public class MoreAboutMeAttributes
    {

        public int pageNum { get; set; }
        public int pageSize { get; set; }
        public int totalPages { get; set; }
        public bool firstPage { get; set; }
        public bool lastPage { get; set; }
        public int totalItems { get; set; }
        public int itemCount { get; set; }
        public List<object> orderBys { get; set; }

        public class AttributeItem
        {
            public int id { set; get; }

            public int ownerId { set; get; }

            public string type { set; get; }

            public string name { set; get; }

            public string data { set; get; }

            /// <summary>
            /// Typed as object, so any JSON value is held here unconverted.
            /// </summary>
            public object date { set; get; }

        }

        public List<AttributeItem> items { get; set; }
    }
}
