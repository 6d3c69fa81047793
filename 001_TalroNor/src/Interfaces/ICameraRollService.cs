using TalroNor.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface ICameraRollService
    {
        /// <summary>
        /// There is no error channel: callers must read the Validation flag before using the files.
        /// </summary>
        Task<(List<string> images, IList<MediaFile> file, bool isImage, bool Validation)> UploadByGallery();
    }
}
