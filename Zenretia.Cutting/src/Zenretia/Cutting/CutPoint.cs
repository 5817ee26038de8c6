using SkiaSharp;
using Zenretia.Numerics;

namespace Zenretia.Cutting;

/// <summary>
/// A position of a cut file, in the file's unit.
/// </summary>
public readonly record struct CutPoint(int X, int Y)
{
    public Vector2d ToVec2d() => new(X, Y);

    public SKPoint ToPixel() => new(X, Y);
}
