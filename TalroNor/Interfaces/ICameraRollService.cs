using TalroNor.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface ICameraRollService
    {
        /// <summary>
        /// There is no error channel: callers must read the two permission flags before using the files.
        /// </summary>
        Task<(List<string> imagesAndroid, IList<MediaFile> imagesIos, bool storageGranted, bool photosGranted)> UploadByGallery();
    }
}
