/*
 * Lazily maps each path node to a new node whose points are transformed by a matrix, shifted by an
 * offset or scaled about the origin. Nothing runs until the result is enumerated, each enumeration
 * builds fresh nodes, and the input nodes are only read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public static class PathNodeTransformExtensions
{
    public static IEnumerable<PathNode> Transform(this IEnumerable<PathNode> nodes, Matrix3x2d matrix)
    {
        foreach (var node in nodes)
        {
            var transformed = new PathNode();
            // Points keep their order within each node.
            transformed.AddRange(node.Select(x => matrix.Transform(x)));
            yield return transformed;
        }
    }

    public static IEnumerable<PathNode> Translate(this IEnumerable<PathNode> nodes, Vector2d offset)
    {
        foreach (var node in nodes)
        {
            var moved = new PathNode();
            foreach (var p in node)
            {
                moved.Add(p + offset);
            }
            yield return moved;
        }
    }

    public static IEnumerable<PathNode> Scale(this IEnumerable<PathNode> nodes, double factor)
    {
        foreach (var node in nodes)
        {
            var scaled = new PathNode();
            foreach (var p in node)
            {
                // Scales about the origin, so (2, 3) with factor 2 becomes (4, 6).
                scaled.Add(new Vector2d(p.X * factor, p.Y * factor));
            }
            yield return scaled;
        }
    }
}
