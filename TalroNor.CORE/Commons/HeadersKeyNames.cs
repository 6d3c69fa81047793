/*
 * Holds header key names as string constants, written in mixed naming styles.
 */
namespace TalroNor.CORE.Commons
{
    public static class HeadersKeyNames
    {
        public const string DeviceId = "deviceId";
        public const string PushToken = "pushToken";
        /// <summary>
        /// nameof yields "Platform" with a capital P, unlike the lower camel and hyphenated keys
        /// around it.
        /// </summary>
        public const string Platform = nameof(Platform);
        public const string XAndroidPackage = "x-android-package";
        public const string XAndroidCert = "x-android-cert";
        public const string XiOSBundleIdentifier = "x-ios-bundle-identifier";
    }
}
