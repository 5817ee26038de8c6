using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSegment
{
    /// <summary>
    /// Finds the vertices that stand at one position.
    /// </summary>
    internal sealed class PointMatcher
    {
        public Vector2d TargetPosition;

        internal bool IsVertexAtTarget(CVertex vertex) =>
            Vector2d.Distance(vertex.Position, TargetPosition) <= IntConstants.DoubleConstant(9);
    }
}
