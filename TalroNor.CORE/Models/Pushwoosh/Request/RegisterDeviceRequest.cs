/*
 * Device registration payload: RegisterRequest wraps a RegisterDeviceRequest under its request
 * property, carrying the application, push token, hwid, device_type and userId.
 */
namespace TalroNor.CORE.Models.Pushwoosh.Request
{
    public class RegisterDeviceRequest
    {
        public string application { get; set; }
        public string push_token { get; set; }
        public string hwid { get; set; }
        public int device_type { get; set; }
        public string userId { get; set; }
    }

    public class RegisterRequest
    {
        public RegisterDeviceRequest request { get; set; }
    }
}
