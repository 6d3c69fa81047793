namespace ZalteRio.Models.NonAuthentication
{
    /// <summary>
    /// Answer of the app version check: whether this version may still be used and whether an
    /// update is critical.
    /// </summary>
    public class AppValidationResponse
    {
        public bool isValid { get; set; }
        public bool isCritical { get; set; }
    }
}
