/*
 * Holds one media picker limit: 2000 for the maximum width and height.
 */
namespace TalroNor.CORE.Commons
{
    public static class MediaPickerOptionsValues
    {
        public const int MaxWidthHeight = 2000;
    }

}
