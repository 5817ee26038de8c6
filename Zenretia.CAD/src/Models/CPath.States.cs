using System;
using System.Collections.Generic;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath
{
    // The locals that CPath's algorithms share with their helper methods, handed on by reference.

    /// <summary>Chains of path points being joined end to end into loops.</summary>
    internal struct SegmentState
    {
        public List<List<PathPoint>> chains;
        public Func<double, double> weight;
        public HitTester cursor;
        /// <summary>Joined ends, both ways: (chain, at end) to (chain, at end).</summary>
        public Dictionary<(int, bool), (int, bool)> mapping;
        public bool[] visited;
    }

    /// <summary>The pieces of a path being rebuilt from its edges.</summary>
    internal struct PathBuildState
    {
        public CPath path;
        public double length;
        public List<CPath> paths;
        public List<CSegment> segments;
        public List<(CSegment, List<CBezier>, bool, bool)> pendingSpans;
        public CSegment? segment;
        public List<CEdge> edges;
        public List<CBezier> beziers;
        public CVertex? startVertex;
        public bool isClosed;
    }

    /// <summary>The nearest sample found so far and which indices are kept.</summary>
    internal struct NearestState
    {
        public bool[] flags;
        public double tolerance;
        public int count;
    }

    internal struct ArcState
    {
        public double length;
        public Arc bound;
    }

    /// <summary>A run of path points compared against one point along a direction.</summary>
    internal struct ChainLinkState
    {
        public List<PathPoint> links;
        public PathPoint link;
        public Vector2d anchor;
    }

    /// <summary>A crossing (first index, second index, point) and the normal at it.</summary>
    internal struct DistanceState
    {
        public (int, int, Vector2d) entry;
        public Vector2d point;
    }

    internal struct VertexIndexState
    {
        public int[] order;
        public int[] indices;
        public CVertex[] vertices;
        public HashSet<int> vertexFlags;
    }

    internal struct FlagState
    {
        public bool isVisited;
    }

    internal struct VertexPositionMap
    {
        public Dictionary<CVertex, Vector2d> positions;
    }

    // Carry one transformation to each vertex of a path.

    internal sealed class TransformContext
    {
        public Matrix3x2d Transform2;
        public void TransformVertex(CVertex vertex) => vertex.Transform(Transform2);
    }

    internal sealed class TranslateContext
    {
        public Vector2d Offset;
        public void ShiftVertex(CVertex vertex) => vertex.Translate(Offset);
    }

    internal sealed class LocalTranslateContext
    {
        public Vector2d Offset;
        public void MoveVertex(CVertex vertex) => vertex.Translate(Offset);
    }

    /// <summary>A turn by <see cref="Factor"/> radians about <see cref="Center"/>.</summary>
    internal sealed class RotateContext
    {
        public Vector2d Center;
        public double Factor;
        public void ScaleVertex(CVertex vertex) => vertex.Rotate(Center, Factor);
    }

    /// <summary>A reflection in the line through <see cref="Min"/> and <see cref="Max"/>.</summary>
    internal sealed class MirrorContext
    {
        public Vector2d Min;
        public Vector2d Max;
        public void ClampVertex(CVertex vertex) => vertex.Mirror(Min, Max);
    }

    internal sealed class ScaleContext
    {
        public double Value;
        public void ApplyValue(CVertex vertex) => vertex.Scale(Value);
    }

    internal sealed class VectorScaleContext
    {
        public Vector2d Delta;
        public void ApplyDelta(CVertex vertex) => vertex.Scale(Delta);
    }
}
