/*
 * Declares capturing media by camera for a clasification argument, returning the file plus two
 * flags.
 */
using Plugin.Media.Abstractions;
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface ICameraService
    {
        Task<(MediaFile file, bool isImage, bool Validation)> UploadByCamera(string clasification);
    }
}
