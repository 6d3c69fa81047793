// Stand-in for the app's fork of Stormlion.ImageCropper (ImageCropper with list-taking Success and Faiure, CroppedImage).
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SkiaSharp;
using Xamarin.Forms;

namespace Stormlion.ImageCropper
{
    public class CroppedImage
    {
        public string ImagePath { get; set; }
        public string OriginalPictureDate { get; set; }
    }

    public class ImageCropper
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        public string SelectSourceTitle { get; set; }
        public string TakePhotoTitle { get; set; }
        public string PhotoLibraryTitle { get; set; }
        public string CancelButtonTitle { get; set; }
        public PickMediaOptions PickMediaOptions { get; set; }
        public Action<IList<CroppedImage>> Success { get; set; }
        public Action Faiure { get; set; }

        // The photo is the host's next one (through Plugin.Media, scaled as PickMediaOptions asks);
        // it is centre-cropped to AspectRatioX:AspectRatioY (whole when either is 0) and saved
        // beside it as <name>_cropped<ext>. Success or Faiure is called on the UI thread; the
        // source titles would label a chooser that the host does not show.
        public async void Show(Page page)
        {
            CroppedImage cropped = null;
            try
            {
                var file = await CrossMedia.Current.PickPhotoAsync(PickMediaOptions ?? new PickMediaOptions());
                if (file != null) cropped = Crop(file.Path);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                if (cropped == null) Faiure?.Invoke();
                else Success?.Invoke(new List<CroppedImage> { cropped });
            });
        }

        CroppedImage Crop(string path)
        {
            var target = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_cropped" + Path.GetExtension(path));
            using (var codec = SKCodec.Create(path))
            using (var bitmap = SKBitmap.Decode(codec))
            {
                int w = bitmap.Width, h = bitmap.Height;
                if (AspectRatioX > 0 && AspectRatioY > 0)
                {
                    if ((long)w * AspectRatioY > (long)h * AspectRatioX) w = (int)((long)h * AspectRatioX / AspectRatioY);
                    else h = (int)((long)w * AspectRatioY / AspectRatioX);
                }
                using (var result = new SKBitmap())
                {
                    bitmap.ExtractSubset(result, SKRectI.Create((bitmap.Width - w) / 2, (bitmap.Height - h) / 2, w, h));
                    using (var data = result.Encode(codec.EncodedFormat, 90))
                        File.WriteAllBytes(target, data.ToArray());
                }
            }
            return new CroppedImage { ImagePath = target, OriginalPictureDate = File.GetLastWriteTime(path).ToString("yyyy-MM-dd HH:mm:ss") };
        }
    }
}
