/*
 * Holds one header value, Mobile, which nameof sets to "Mobile".
 */
namespace TalroNor.CORE.Commons
{
    public static class HeadersKeyValues
    {
        public const string Mobile = nameof(Mobile);
    }
}
