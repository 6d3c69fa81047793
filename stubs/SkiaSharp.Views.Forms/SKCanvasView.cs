// Stand-in for SkiaSharp.Views.Forms (SKCanvasView, SKPaintSurfaceEventArgs): a canvas view that nothing draws.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        // A platform view would repaint and raise PaintSurface; the host draws no canvas.
        public void InvalidateSurface() { }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }
}
