/*
 * Holds one gallery key, the string shouldShowDeletionPrompt.
 */
namespace TalroNor.CORE.Commons
{
    public static class GalleryKeys
    {
        public const string ShouldShowDeletionPrompt = "shouldShowDeletionPrompt";
    }
}
