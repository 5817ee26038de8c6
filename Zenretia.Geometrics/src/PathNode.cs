using System.Collections.Generic;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

/// <summary>
/// One command of a path (see <see cref="GeometryPathifyExtensions"/>): its verb and the points it takes.
/// </summary>
public class PathNode : List<Vector2d>
{
    public PathVerb Verb { get; set; }

    public Vector2d[] Vectors
    {
        get => [.. this];
        set
        {
            Clear();
            AddRange(value);
        }
    }

    public Vector2d[] Values => Vectors;

    public PathNode()
    {
    }

    public PathNode(PathVerb verb, params Vector2d[] vectors) : base(vectors)
    {
        Verb = verb;
    }

    public static PathNode Start(Vector2d point) => new(PathVerb.MoveTo, point);
    public static PathNode LineTo(Vector2d point) => new(PathVerb.LineTo, point);
    public static PathNode Close() => new(PathVerb.Close);
}

public enum PathVerb
{
    MoveTo,
    LineTo,
    QuadTo,
    ConicTo,
    CubicTo,
    ArcTo,
    Close,
    Done
}
