/*
 * One call, with no arguments or result, that opens the gallery.
 */
namespace TalroNor.Interfaces
{
    public interface IMediaService
    {
        void OpenGallery();
    }
}
