namespace TalroNor.CORE.Models.NonAuthentication
{
    /// <summary>
    /// The "data" of a Facebook profile picture.
    /// </summary>
    public class Data
    {
        public string Url { get; set; }
    }
}
