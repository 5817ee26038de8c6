using Zenretia.CAD.Models;
using Zenretia.Numerics;

/// <summary>
/// The position of a vertex, read under two names.
/// </summary>
internal static class VertexPosition
{
    public static Vector2d Get(CVertex vertex) => vertex.Position;
    public static Vector2d laf(CVertex vertex) => vertex.Position;
}
