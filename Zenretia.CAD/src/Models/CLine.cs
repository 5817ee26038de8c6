using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// A path of one straight segment (see <see cref="CPathType.CLine"/>).
/// </summary>
public class CLine : CPath
{
    public CLine(Vector2d start, Vector2d end) : base(CSegment.CreateLine(start, end)) { }

    /// <summary>
    /// Cuts <paramref name="path"/> at <paramref name="points"/>. The pieces run the way the path
    /// ran unless <paramref name="reversed"/> is set.
    /// </summary>
    public static List<CEntity> Cut(CPath path, IEnumerable<Vector2d> points, bool reversed)
    {
        // CutAt walks the path reversed, so its pieces come out reversed.
        var pieces = path.CutAt(points.ToList());
        if (!reversed)
        {
            pieces.Reverse();
            pieces.ForEach(piece => piece.Reverse());
        }
        return pieces.Cast<CEntity>().ToList();
    }
}
