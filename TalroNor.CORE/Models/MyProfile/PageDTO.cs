/*
 * Holds the same paging shape as a camel-case JSON page. It uses PascalCase properties bound to
 * the JSON keys by attributes, and its items are typed as AttributeDTO.
 */
using System.Collections.Generic;
using ZalteRio.Models.MyProfile;
using Newtonsoft.Json;

namespace TalroNor.CORE.Models.MyProfile
{
    public class PageDTO
    {
        public PageDTO()
        {
        }

        [JsonProperty("pageNum")]
        public int PageNum { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }

        [JsonProperty("totalPages")]
        public int TotalPages { get; set; }

        [JsonProperty("firstPage")]
        public bool FirstPage { get; set; }

        [JsonProperty("lastPage")]
        public bool LastPage { get; set; }

        [JsonProperty("totalItems")]
        public int TotalItems { get; set; }

        [JsonProperty("itemCount")]
        public int ItemCount { get; set; }

        /// <summary>
        /// Entries are untyped objects, so their contents are not interpreted.
        /// </summary>
        [JsonProperty("orderBys")]
        public List<object> OrderBys { get; set; }

        [JsonProperty("items")]
        public List<AttributeDTO> Items { get; set; }
    }
}
