// Stand-in for SkiaSharp.Views.Desktop.Common's SKPaintSurfaceEventArgs: the surface a view hands its painters.
namespace SkiaSharp.Views.Desktop;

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
