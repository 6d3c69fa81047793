namespace TalroNor.CORE.Models.MyRewards.Activity_Summary
{
    /// <summary>
    /// A detail link of an activity header; href is a path under /api/rest.
    /// </summary>
    public class Link
    {
        public string href { get; set; }
    }

    public class Product
    {
        public string name { get; set; }
        public string brand { get; set; }
        public string category { get; set; }
    }

    public class Injector
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
    }
}
