/*
 * Converts a cutting point's double coordinates into a SkiaSharp float point.
 */
using SkiaSharp;
using Zenretia.Cutting;

internal static class CutPointExtensions {
    public static SKPoint ToSKPoint(this CutPoint point) {
        return new SKPoint((float)point.X, (float)point.Y);
    }
}
