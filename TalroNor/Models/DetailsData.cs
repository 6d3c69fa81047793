using System.Collections.Generic;

namespace TalroNor.Models
{
    // Represents the details of a specific sub category
    public class DetailsData
    {
        public string SubCategoryName { get; set; }

        //We need this flag to know if the sub category in the list should be display or not
        //It only depends on the sub category name given in the JSon response
        public bool HasSubCategoryName => !string.IsNullOrWhiteSpace(SubCategoryName);
        public List<ActivityDetail> Details { get; set; }
    }
}
