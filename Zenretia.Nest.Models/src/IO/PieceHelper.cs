using Zenretia.CAD.Models;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Nest.IO;

/// <summary>What the piece shape builder does to a piece and to the shape made of it.</summary>
public static class PieceHelper
{
    /// <summary>
    /// The piece enlarged to the size it is cut from the material: a clone whose outline is its cut path
    /// (seam allowance included); null when it has none.
    /// </summary>
    public static CPiece? EnlargePieceToMaterialSize(CPiece piece) => piece.CutPath is null ? null : piece.Clone();

    /// <summary>Moves the whole shape, its mirror lines with it, by the matrix.</summary>
    public static void SynchronizeMirrors(MkPieceShape shape, Matrix3x2d m) => shape.ApplyTransform(m);
}
