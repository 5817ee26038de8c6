/*
 * Speeds up repeated point-in-ring queries by splitting the ring's vertical extent into horizontal
 * rows, each holding the indices of edges whose Y span, widened by the tolerance, reaches into
 * that row. Classify first rejects points outside the tolerance-grown bounding box. It then runs
 * the same boundary-distance and winding helpers as ClassifyRegion, but only on the edges listed
 * for the point's row. All state is fixed in the constructor, and the ring list is kept by
 * reference, not copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

/// <summary>
/// Standalone ring region query accelerator with row buckets built from all edge spans.
/// </summary>
public sealed class RingRegionIndex
{
    /// <summary>
    /// Upper bound on the bucket count, so very large rings still get at most 256 rows.
    /// </summary>
    private const int MaxRowCount = 256;
    private readonly IReadOnlyList<Vector2d> _ring;
    private readonly int _vertexCount;
    private readonly double _toleranceSquared;
    private readonly double _minX;
    private readonly double _minY;
    private readonly double _maxX;
    private readonly double _maxY;
    private readonly double _tolerance;
    private readonly double _originY;
    private readonly double _rowHeight;
    private readonly int[][] _rows;
    private readonly bool _isCCW;

    /// <summary>
    /// Gets the tolerance used for boundary hits.
    /// </summary>
    public double Tolerance
    {
        get
        {
            return _tolerance;
        }
    }

    /// <summary>
    /// Gets whether the indexed ring is counter-clockwise by signed area.
    /// </summary>
    public bool IsCCW
    {
        get
        {
            return _isCCW;
        }
    }

    /// <summary>
    /// Initializes the index for a ring.
    /// </summary>
    /// <param name="ring">Ordered ring. Closed rings may repeat the first vertex at the end.</param>
    /// <param name="tolerance">Distance tolerance for boundary hits.</param>
    public RingRegionIndex(IReadOnlyList<Vector2d> ring, double tolerance = 0.0001)
    {
        _ring = ring;
        _vertexCount = RingRegionExtensions.GetEffectiveVertexCount(ring);
        _isCCW = ring.IsCCWByArea();
        _toleranceSquared = tolerance * tolerance;
        _tolerance = tolerance;
        _minX = double.PositiveInfinity;
        _minY = double.PositiveInfinity;
        _maxX = double.NegativeInfinity;
        _maxY = double.NegativeInfinity;

        for (int i = 0; i < _vertexCount; i++)
        {
            Vector2d vertex = ring[i];
            if (vertex.X < _minX)
            {
                _minX = vertex.X;
            }

            if (vertex.X > _maxX)
            {
                _maxX = vertex.X;
            }

            if (vertex.Y < _minY)
            {
                _minY = vertex.Y;
            }

            if (vertex.Y > _maxY)
            {
                _maxY = vertex.Y;
            }
        }

        // The row count follows the vertex count, for example 10 vertices give 10 rows and 1000
        // give 256. An empty ring gets 1.
        int rowCount = Math.Clamp(_vertexCount, 1, MaxRowCount);
        _originY = _minY;
        double height = _maxY - _minY;
        // A flat or empty ring, whose height is zero, negative or infinite, falls back to a single
        // row of height 1, so GetRowIndex never divides by zero.
        _rowHeight = height > 0.0 ? height / rowCount : 1.0;
        if (height <= 0.0)
        {
            rowCount = 1;
        }

        var rows = new List<int>[rowCount];
        for (int i = 0; i < rowCount; i++)
        {
            rows[i] = new List<int>();
        }

        for (int i = 0; i < _vertexCount; i++)
        {
            Vector2d start = ring[i];
            Vector2d end = ring[(i + 1) % _vertexCount];
            // The span is widened by the tolerance so a point just above or below an edge,
            // bucketed by its own Y, still meets that edge in its row.
            int firstRow = GetRowIndex(Math.Min(start.Y, end.Y) - tolerance, rowCount);
            int lastRow = GetRowIndex(Math.Max(start.Y, end.Y) + tolerance, rowCount);
            for (int row = firstRow; row <= lastRow; row++)
            {
                rows[row].Add(i);
            }
        }

        _rows = rows.Select(row => row.ToArray()).ToArray();
    }

    /// <summary>
    /// Classifies a point against the indexed ring.
    /// </summary>
    /// <param name="point">Point to classify.</param>
    /// <returns>The indexed relative position of the point.</returns>
    public RingRegion Classify(Vector2d point)
    {
        if (_vertexCount == 0)
        {
            return RingRegion.Outside;
        }

        // Beyond the bounding box grown by the tolerance, no edge can be within the tolerance and
        // no edge crosses the point's horizontal line.
        if (point.X < _minX - _tolerance || point.X > _maxX + _tolerance || point.Y < _minY - _tolerance || point.Y > _maxY + _tolerance)
        {
            return RingRegion.Outside;
        }

        int windingNumber = 0;
        // Any edge AccumulateWinding counts has one end at or below point.Y and the other above
        // it, so its span covers point.Y and it is listed in this row.
        int[] edges = _rows[GetRowIndex(point.Y, _rows.Length)];
        for (int i = 0; i < edges.Length; i++)
        {
            int edge = edges[i];
            Vector2d start = _ring[edge];
            Vector2d end = _ring[(edge + 1) % _vertexCount];

            if (RingRegionExtensions.DistanceSquaredToSegment(point, start, end) <= _toleranceSquared)
            {
                return RingRegion.On;
            }

            RingRegionExtensions.AccumulateWinding(ref windingNumber, point, start, end);
        }

        if (windingNumber == 0)
        {
            return RingRegion.Outside;
        }

        return RingRegion.Inside;
    }

    /// <summary>
    /// Alias that forwards to Classify.
    /// </summary>
    public RingRegion Locate(Vector2d point) => Classify(point);

    private int GetRowIndex(double y, int rowCount)
    {
        // The cast truncates, and the clamp maps values below the origin to row 0 and values at or
        // above the top to the last row. For example, with origin 0 and row height 2.5, y = 7
        // gives 2.8, so row 2.
        return Math.Clamp((int)((y - _originY) / _rowHeight), 0, rowCount - 1);
    }
}
