namespace TalroNor.Models
{
    /// <summary>
    /// Used to control the Slider UI component based off the information provided in the Patient Portal
    /// </summary>
    public class Header
    {
        /// <summary>
        /// Title is the header's shown text; the other values come from the portal response.
        /// </summary>
        public string Title { get; set; }
        public string CategoryName { get; set; }
        public string Date { get; set; }
        public string DetailsLink { get; set; }
        public bool Selected { get; set; }
    }
}
