using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.CAD.Painting;

namespace Zenretia.Nest;

/// <summary>Thumbnails of pattern paths: the path filled into a small bitmap, and a bitmap as a WPF image.</summary>
public static class PixelBitmap
{
    /// <summary>The path filled with the thumbnail paint, scaled so its longer side is <paramref name="size"/> pixels.</summary>
    public static SKBitmap ToBitmap(this CPath path, int size = 75)
    {
        var bounds = path.Bounds;
        var scale = size / Math.Max(Math.Max(bounds.Width, bounds.Height), double.Epsilon);
        var width = Math.Max(1, (int)Math.Ceiling(bounds.Width * scale));
        var height = Math.Max(1, (int)Math.Ceiling(bounds.Height * scale));

        var bitmap = new SKBitmap(width, height, SKColorType.Bgra8888, SKAlphaType.Premul);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear(SKColors.Transparent);
        // The pattern's y axis points up: flipped, as the marker drawing does, its top is the bitmap's first row.
        canvas.Scale((float)scale, -(float)scale);
        canvas.Translate(-(float)bounds.MinX, -(float)bounds.MaxY);
        canvas.DrawPath(path.SKPath, CPaints.ThumbnailPaint);
        return bitmap;
    }

    /// <summary>A frozen WPF copy of the bitmap's pixels.</summary>
    public static BitmapSource ToBitmapSource(this SKBitmap bitmap)
    {
        using var bgra = bitmap.ColorType == SKColorType.Bgra8888 ? null : bitmap.Copy(SKColorType.Bgra8888);
        var source = bgra ?? bitmap;
        var image = BitmapSource.Create(source.Width, source.Height, 96, 96, PixelFormats.Pbgra32, null,
            source.GetPixels(), source.ByteCount, source.RowBytes);
        image.Freeze();
        return image;
    }
}
