/*
 * Saves, lists and deletes pictures keyed by a paxId and a folder name. A temporary save goes with
 * a call that deletes those temporary files. Orientation changes come in stream and path forms;
 * the Android form returns bytes, as ResizeImage does for a given width and height.
 */
using System.Collections.Generic;
using System.IO;

namespace TalroNor.Services
{
    /// <summary>
    /// Picture files on the device; a platform implements it (DependencyService).
    /// </summary>
    public interface IFileService
    {
        List<string> LoadAllPictures(string paxId, string folder);
        Stream GetStreamFromPath(string path);
        void SavePicture(string fileName, string date, Stream stream, string paxId, string folder);
        void SavePictureTemporal(string fileName, Stream stream, string paxId, string folder);
        void DeleteTemporalFiles(string paxId, string folder);
        void DeleteFile(string path);
        void DeleteTreatmentRecordDate(string paxId, string fileName);
        void CleanImageCropperToolImageFolders();
        Stream ChangeOrientation(Stream stream);
        Stream ChangeOrientation(string path);
        byte[] ChangeOrientationAndroid(string path);
        byte[] ResizeImage(byte[] imageData, int width, int height);
    }
}
