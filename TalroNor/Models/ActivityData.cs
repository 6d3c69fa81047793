/*
 * Groups a practice name with its lists of sub-category details.
 */
using System.Collections.Generic;

namespace TalroNor.Models
{
    public class ActivityData
    {
        public string PracticeName { get; set; }
        public List<DetailsData> DetailsData { get; set; }
    }
}
