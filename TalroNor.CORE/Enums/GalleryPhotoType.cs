/*
 * Marks a gallery photo as Before (0) or After (1).
 */
namespace TalroNor.CORE.Enums
{
    public enum GalleryPhotoType
    {
        Before,
        After
    }
}
