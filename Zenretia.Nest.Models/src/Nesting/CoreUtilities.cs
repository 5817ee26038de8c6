using Clipper2Lib;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Nesting.Utilities;

/// <summary>How the marker model turns a part into the shape the nesting cache keeps (see <c>NestSource</c>).</summary>
public static class CoreUtilities
{
    /// <summary>The part's piece turned, mirrored and moved as its place puts it, in the units of the exact paths.</summary>
    public static Matrix3x2d CreateTransformation(MkPart part, bool isMirrored, double expansionAmount, double angle) =>
        part.GetPieceTransform(isMirrored, expansionAmount, angle) * Matrix3x2d.CreateScale(MkPart.ExactScale, MkPart.ExactScale);

    public static double CreateOffset(double expansionAmount) => expansionAmount * MkPart.ExactScale;

    public static Path64 NormalizePath(Path64 path, bool ccw) => Clipper.IsPositive(path) == ccw ? path : Clipper.ReversePath(path);
}
