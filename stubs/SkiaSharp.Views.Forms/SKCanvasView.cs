// Stand-in for SkiaSharp.Views.Forms (SKCanvasView, SKPaintSurfaceEventArgs): a canvas view that nothing draws.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        // A platform view would raise it to paint; the host draws no canvas.
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }
}
