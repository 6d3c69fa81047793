// Stand-in for Plugin.Media (CrossMedia, MediaFile and the options): camera and gallery answered by the host's next photo.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using SkiaSharp;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    // Each photo is the one whose path the host wrote in <device>/host/next-photo (consumed);
    // with none the user cancelled, and the answer is null.
    public class MediaImplementation
    {
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        // A photo taken is stored as <device>/Pictures/<Directory>/<Name> (a free name, as the
        // camera keeps earlier photos), and copied to <device>/Album when SaveToAlbum is set.
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var file = Store(Path.Combine("Pictures", options.Directory ?? ""), options.Name ?? $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg",
                options.PhotoSize, options.MaxWidthHeight, options.CompressionQuality);
            if (file != null && options.SaveToAlbum)
                File.Copy(file.Path, Path.Combine(Directory.CreateDirectory(Path.Combine(Device, "Album")).FullName, Path.GetFileName(file.Path)), true);
            return Task.FromResult(file);
        }

        // A photo picked is copied to <device>/Pictures/temp, as the gallery hands the app a copy.
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options) =>
            Task.FromResult(Store(Path.Combine("Pictures", "temp"), null, options.PhotoSize, options.MaxWidthHeight, 100));

        static string Device => Xamarin.Essentials.Platform.DeviceFolder;

        static MediaFile Store(string folder, string name, PhotoSize size, int? maxWidthHeight, int quality)
        {
            var next = Path.Combine(Device, "host", "next-photo");
            if (!File.Exists(next)) return null;
            var source = File.ReadAllText(next).Trim();
            File.Delete(next);
            var dir = Directory.CreateDirectory(Path.Combine(Device, folder)).FullName;
            name = name ?? Path.GetFileName(source);
            var target = Path.Combine(dir, name);
            for (var i = 1; File.Exists(target); i++)
                target = Path.Combine(dir, $"{Path.GetFileNameWithoutExtension(name)}_{i}{Path.GetExtension(name)}");

            // The photo is scaled as PhotoSize asks (Medium 50%, Large 75%, MaxWidthHeight caps the
            // longer side); EXIF orientation is not applied: the host's photos count as upright.
            using (var codec = SKCodec.Create(source))
            using (var bitmap = codec == null ? null : SKBitmap.Decode(codec))
            {
                var scale = bitmap == null ? 1 : size == PhotoSize.Medium ? .5 : size == PhotoSize.Large ? .75
                    : Math.Min(1, (maxWidthHeight ?? int.MaxValue) / (double)Math.Max(bitmap.Width, bitmap.Height));
                if (scale >= 1)
                    File.Copy(source, target);
                else
                    using (var scaled = bitmap.Resize(new SKImageInfo((int)(bitmap.Width * scale), (int)(bitmap.Height * scale)), SKFilterQuality.High))
                    using (var data = scaled.Encode(codec.EncodedFormat, quality))
                        File.WriteAllBytes(target, data.ToArray());
            }
            // The copy keeps the date the photo was taken (its file's time).
            File.SetLastWriteTimeUtc(target, File.GetLastWriteTimeUtc(source));
            return new MediaFile(target);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public Stream GetStreamWithImageRotatedForExternalStorage() => File.OpenRead(Path);
    }

    public enum PhotoSize { MaxWidthHeight, Medium, Large }

    public enum CameraDevice { Rear, Front }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
    }

    // Directory, Name, PhotoSize, MaxWidthHeight, CompressionQuality and SaveToAlbum are applied;
    // the rest has no effect on a photo the host hands in.
    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool AllowCropping { get; set; }
        public bool RotateImage { get; set; }
        public bool SaveMetaData { get; set; }
        public bool SaveToAlbum { get; set; }
        public int CompressionQuality { get; set; } = 100;
        public int CustomPhotoSize { get; set; }
        public CameraDevice DefaultCamera { get; set; }
    }
}
