/*
 * Samples points along a section's edges in three ways: at evenly spaced arc-length distances
 * across the whole section, by dividing each edge separately, or by flattening each edge at a
 * given distance. The per-edge variants join the edges' point lists into one sequence.
 * GetPositions returns the section's visible vertices unless its layer type rules them out. All
 * methods are lazy iterators, so nothing is computed until the caller enumerates.
 */
using System.Diagnostics.CodeAnalysis;
using Zenretia.Numerics;
using SkiaSharp;
using Zenretia;
using Zenretia.Geometrics;
using Zenretia.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using System.Text.Json;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Zenretia.CAD.Models
{
    public partial class CSection : CObject, IDirectionObject
    {
        public IEnumerable<Vector2d> GetPoints(int divides)
        {
            // Sections shorter than the threshold, or a divides count below 1, yield an empty
            // sequence.
            if (Length < IndexConstants.DoubleConstant(2) || divides < 1)
                yield break;

            // A single point yields only itself: the first edge's start, or the last edge's
            // end when that start is null.
            if (IsPoint)
            {
                var start = Edges[0].Start;

                if (start != null)
                {
                    yield return start.Value;
                    yield break;
                }

                var end = Edges[Edges.Count - 1].End;

                if (end != null)
                    yield return end.Value;

                yield break;
            }

            if (IsLine)
            {
                var start = Edges[0].Start;
                var end = Edges[Edges.Count - 1].End;

                // A line with a missing endpoint cannot be divided, so it yields nothing.
                if (start == null || end == null)
                    yield break;

                foreach (var point in start.Value.DividedLine(end.Value, divides))
                {
                    yield return point;
                }

                yield break;
            }

            // For example, Length 10 and divides 4 give step 2.5, so positions are sampled at 0,
            // 2.5, 5, 7.5 and 10, which is five points.
            var step = Length / divides;

            for (int i = 0; i < divides + 1; i++)
            {
                var point = GetPosition(step * i, true);

                // A distance that GetPosition cannot resolve is skipped, so fewer than divides + 1
                // points may come back.
                if (point.HasValue)
                    yield return point.Value;
            }
        }

        public IEnumerable<Vector2d> GetPoints(int divides, int offset)
        {
            if (IsPoint)
            {
                var start = Edges[0].Start;

                if (start != null)
                {
                    yield return start.Value;
                    yield break;
                }

                yield return Edges[Edges.Count - 1].End.Value;
                yield break;
            }

            for (int edgeIndex = 0; edgeIndex < Edges.Count; edgeIndex++)
            {
                var points = Edges[edgeIndex].GetPoints(divides).ToList();

                // Each edge's last point is held back so that a joint shared with the next edge's
                // first point is emitted once; only the final edge adds its end point.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    yield return points[i];
                }

                if (edgeIndex == Edges.Count - 1)
                    yield return points[points.Count - 1];
            }
        }

        public IEnumerable<Vector2d> GetPointsByDistance(double distance, bool thickness)
        {
            for (int edgeIndex = 0; edgeIndex < Edges.Count; edgeIndex++)
            {
                var points = Edges[edgeIndex].GetFlattenPoints(distance);

                for (int i = 0; i < points.Length - 1; i++)
                {
                    yield return points[i];
                }

                // The length check keeps an edge that flattens to no points from indexing an empty
                // array.
                if (edgeIndex == Edges.Count - 1 && points.Length > 0)
                    yield return points[points.Length - 1];
            }
        }

        public IEnumerable<CPosition> GetPositions()
        {
            var layer = Layer;

            var type = layer?.Type;

            // A section with no layer type, or on a Seam, SeamAllowance or Internal layer, has no
            // positions to report.
            if(type == null || new CLayerType?[] { CLayerType.Seam, CLayerType.SeamAllowance, CLayerType.Internal }.Contains(type))
                yield break;

            var vertices = Vertices().Where(i => i.IsVisible);

            foreach (var vertex in vertices)
            {
                yield return vertex;
            }
        }
    }
}
