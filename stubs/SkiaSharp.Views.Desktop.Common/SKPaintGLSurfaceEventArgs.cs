// Stand-in for SkiaSharp.Views.Desktop.Common's SKPaintGLSurfaceEventArgs: the surface a GPU-backed view hands its painters.
namespace SkiaSharp.Views.Desktop;

public class SKPaintGLSurfaceEventArgs : EventArgs
{
    public SKPaintGLSurfaceEventArgs(SKSurface surface) => Surface = surface;

    public SKSurface Surface { get; }
}
