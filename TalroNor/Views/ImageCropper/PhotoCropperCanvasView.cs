using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace TalroNor.Views.ImageCropper
{
    /// <summary>
    /// The cropping canvas of PhotoCroppingContent: the photo under a crop square, centred and as
    /// large as the photo allows; CroppedBitmap is the part of the photo inside the square.
    /// </summary>
    public class PhotoCropperCanvasView : SKCanvasView
    {
        private readonly SKBitmap _bitmap;
        private readonly SKRectI _crop;

        public PhotoCropperCanvasView(SKBitmap bitmap)
        {
            _bitmap = bitmap;
            var side = Math.Min(bitmap.Width, bitmap.Height);
            _crop = SKRectI.Create((bitmap.Width - side) / 2, (bitmap.Height - side) / 2, side, side);
            PaintSurface += (s, e) =>
            {
                e.Surface.Canvas.Clear();
                e.Surface.Canvas.DrawBitmap(_bitmap, e.Info.Rect, BitmapStretch.Uniform);
            };
        }

        public SKBitmap CroppedBitmap
        {
            get
            {
                var cropped = new SKBitmap();
                _bitmap.ExtractSubset(cropped, _crop);
                return cropped;
            }
        }
    }

    public enum BitmapStretch
    {
        Uniform
    }

    public static class BitmapExtensions
    {
        /// <summary>Uniform: the whole bitmap, as large as fits, centred in the rectangle.</summary>
        public static void DrawBitmap(this SKCanvas canvas, SKBitmap bitmap, SKRect dest, BitmapStretch stretch)
        {
            var scale = Math.Min(dest.Width / bitmap.Width, dest.Height / bitmap.Height);
            float width = scale * bitmap.Width, height = scale * bitmap.Height;
            canvas.DrawBitmap(bitmap, SKRect.Create(dest.MidX - width / 2, dest.MidY - height / 2, width, height));
        }
    }
}
