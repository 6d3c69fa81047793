/*
 * Supplies the Pushwoosh API base URL and relative endpoint paths; each method returns a fixed
 * path starting with a slash, which PushwooshBaseService.ExecuteAsync appends to BASE_URL.
 */
namespace TalroNor.CORE.Commons
{
    public class PushwooshApi
    {
        /// <summary>
        /// A mutable static field, so assigning it redirects every request built afterwards.
        /// </summary>
        public static string BASE_URL = "https://cp.pushwoosh.com/json/1.3";

        public static string RegisterEndpoint()
        {
            return $"/registerDevice";
        }

        public static string RegisterUserEndpoint()
        {
            return $"/registerUser";
        }

        public static string UnregisterEndpoint()
        {
            return $"/unregisterDevice";
        }

        public static string UnregisterUserEndpoint()
        {
            return $"/unregisterUser";
        }

        /// <summary>
        /// Maps to the /checkUser path; DeleteDeviceEndpoint likewise maps to /deleteUser.
        /// </summary>
        public static string CheckDeviceEndpoint()
        {
            return $"/checkUser";
        }

        public static string DeleteDeviceEndpoint()
        {
            return $"/deleteUser";
        }

        public static string GetInboxMessages()
        {
            return $"/getInboxMessages";
        }

        public static string MessageStatus()
        {
            return $"/inboxStatus";
        }

        public static string PostEventEndpoint()
        {
            return $"/postEvent";
        }

        public static string GetTagsEndpoint()
        {
            return $"/getTags";
        }
    }
}
