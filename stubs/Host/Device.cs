// The device services a platform head hands the app through DependencyService: the picture files
// (IFileService), kept per participant and folder in <device>/files/<paxId>/<folder>, and the
// gallery pickers (IMultiMediaPickerService, IMediaService), answered by the host's next photo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SkiaSharp;
using TalroNor.Interfaces;
using TalroNor.Services;
using Xamarin.Forms;
using MediaFile = TalroNor.Models.MediaFile;

namespace TalroNor.Host
{
    public static class DeviceServices
    {
        public static void Register()
        {
            DependencyService.Register<IFileService, DeviceFiles>();
            DependencyService.Register<IMultiMediaPickerService, DevicePhotoPicker>();
            DependencyService.Register<IMediaService, DeviceGallery>();
        }

        /// <summary>The next photo as the phone's gallery hands it over (a copy), or null.</summary>
        internal static string PickPhoto() => CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()).Result?.Path;
    }

    public class DeviceFiles : IFileService
    {
        private static string Pax(string paxId) => Path.Combine(Xamarin.Essentials.Platform.DeviceFolder, "files", paxId ?? "none");

        private static string Folder(string paxId, string folder) => Directory.CreateDirectory(Path.Combine(Pax(paxId), folder)).FullName;

        /// <summary>In the order they were saved.</summary>
        public List<string> LoadAllPictures(string paxId, string folder) => new DirectoryInfo(Folder(paxId, folder)).GetFiles()
            .OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.Name).Select(f => f.FullName).ToList();

        public Stream GetStreamFromPath(string path) => new MemoryStream(File.ReadAllBytes(path));

        /// <summary>A picture saved with a date is named after it (name_MM_dd_yyyy.jpg), so there is
        /// one per date; the date is also recorded for the file, until DeleteTreatmentRecordDate.
        /// A file of the same name is replaced.</summary>
        public void SavePicture(string fileName, string date, Stream stream, string paxId, string folder)
        {
            if (date != null && date != "NO DATE")
            {
                fileName = Path.GetFileNameWithoutExtension(fileName) + "_" + new string(date.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray()) + Path.GetExtension(fileName);
                ChangeRecord(paxId, record => record[fileName] = date);
            }
            SavePictureTemporal(fileName, stream, paxId, folder);
        }

        public void SavePictureTemporal(string fileName, Stream stream, string paxId, string folder)
        {
            using (stream)
            using (var file = File.Create(Path.Combine(Folder(paxId, folder), fileName)))
                stream.CopyTo(file);
        }

        public void DeleteTemporalFiles(string paxId, string folder)
        {
            foreach (var file in Directory.GetFiles(Folder(paxId, folder))) File.Delete(file);
        }

        public void DeleteFile(string path) => File.Delete(path);

        public void DeleteTreatmentRecordDate(string paxId, string fileName) => ChangeRecord(paxId, record => record.Remove(fileName));

        private static void ChangeRecord(string paxId, Action<Dictionary<string, string>> change)
        {
            var path = Path.Combine(Directory.CreateDirectory(Pax(paxId)).FullName, "treatment-dates.json");
            var record = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            change(record);
            File.WriteAllText(path, JsonConvert.SerializeObject(record));
        }

        /// <summary>The copies the cropper works on: the gallery's copies in Pictures/temp.</summary>
        public void CleanImageCropperToolImageFolders()
        {
            var temp = Path.Combine(Xamarin.Essentials.Platform.DeviceFolder, "Pictures", "temp");
            if (Directory.Exists(temp)) Directory.Delete(temp, true);
        }

        public Stream ChangeOrientation(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            return new MemoryStream(Upright(copy.ToArray()));
        }

        public Stream ChangeOrientation(string path) => new MemoryStream(ChangeOrientationAndroid(path));

        public byte[] ChangeOrientationAndroid(string path) => Upright(File.ReadAllBytes(path));

        /// <summary>The photo turned upright as its EXIF orientation says (one already upright is
        /// returned as it is).</summary>
        private static byte[] Upright(byte[] photo)
        {
            using (var codec = SKCodec.Create(new MemoryStream(photo)))
            {
                var origin = codec?.EncodedOrigin ?? SKEncodedOrigin.TopLeft;
                if (origin == SKEncodedOrigin.TopLeft) return photo;
                using (var bitmap = SKBitmap.Decode(codec))
                {
                    float w = bitmap.Width, h = bitmap.Height;
                    var turned = origin >= SKEncodedOrigin.LeftTop;
                    // Where each origin's pixel (x, y) goes, from TopRight (a mirror) to LeftBottom (a quarter turn left).
                    var matrix = new[] { new SKMatrix(-1, 0, w, 0, 1, 0, 0, 0, 1), new SKMatrix(-1, 0, w, 0, -1, h, 0, 0, 1), new SKMatrix(1, 0, 0, 0, -1, h, 0, 0, 1),
                        new SKMatrix(0, 1, 0, 1, 0, 0, 0, 0, 1), new SKMatrix(0, -1, h, 1, 0, 0, 0, 0, 1), new SKMatrix(0, -1, h, -1, 0, w, 0, 0, 1),
                        new SKMatrix(0, 1, 0, -1, 0, w, 0, 0, 1) }[(int)origin - 2];
                    using (var upright = new SKBitmap(turned ? bitmap.Height : bitmap.Width, turned ? bitmap.Width : bitmap.Height))
                    using (var canvas = new SKCanvas(upright))
                    {
                        canvas.SetMatrix(matrix);
                        canvas.DrawBitmap(bitmap, 0, 0);
                        using (var data = upright.Encode(codec.EncodedFormat, 90)) return data.ToArray();
                    }
                }
            }
        }

        public byte[] ResizeImage(byte[] imageData, int width, int height)
        {
            using (var bitmap = SKBitmap.Decode(imageData))
            using (var resized = bitmap.Resize(new SKImageInfo(width, height), SKFilterQuality.High))
            using (var data = resized.Encode(SKEncodedImageFormat.Jpeg, 90))
                return data.ToArray();
        }
    }

    /// <summary>The iOS picker: the next photo, if the host gave one.</summary>
    public class DevicePhotoPicker : IMultiMediaPickerService
    {
        public event EventHandler<MediaFile> OnMediaPicked;

        public Task<IList<MediaFile>> PickPhotosAsync()
        {
            var picked = new List<MediaFile>();
            var path = DeviceServices.PickPhoto();
            if (path != null)
            {
                picked.Add(new MediaFile { Path = path, PreviewPath = path, Type = Models.MediaFileType.Image, ImageDate = File.GetLastWriteTime(path).ToString() });
                OnMediaPicked?.Invoke(this, picked[0]);
            }
            return Task.FromResult<IList<MediaFile>>(picked);
        }
    }

    /// <summary>The Android gallery: it answers after it opened, with the chosen photos (none when
    /// the host gave none) in the "ImagesSelectedAndroid" message.</summary>
    public class DeviceGallery : IMediaService
    {
        public void OpenGallery()
        {
            var path = DeviceServices.PickPhoto();
            var images = path == null ? new List<string>() : new List<string> { path };
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send((App)Application.Current, "ImagesSelectedAndroid", images));
        }
    }
}
