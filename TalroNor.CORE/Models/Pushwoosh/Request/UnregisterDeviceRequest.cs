/*
 * Unregistration payload: UnregisterRequest wraps the application and hwid under its request
 * property.
 */
namespace TalroNor.CORE.Models.Pushwoosh.Request
{
    public class UnregisterDeviceRequest
    {
        public string application { get; set; }
        public string hwid { get; set; }
    }

    public class UnregisterRequest
    {
        public UnregisterDeviceRequest request { get; set; }
    }
}
