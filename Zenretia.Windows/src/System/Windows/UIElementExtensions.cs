using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows;

public static class UIElementExtensions
{
    public static BitmapSource CaptureBitmap(this UIElement source)
    {
        var size = source.RenderSize;

        var w = size.Width;
        var h = size.Height;

        var bmp = new RenderTargetBitmap(
            (int)w,
            (int)h,
            96,
            96,
            PixelFormats.Pbgra32);

        var vb = new VisualBrush(source);

        var visual = new DrawingVisual();

        using (var dc = visual.RenderOpen())
        {
            dc.DrawRectangle(
                vb,
                null,
                new Rect(new Point(0, 0), new Point(w, h)));
        }

        bmp.Render(visual);

        return bmp;
    }
}
