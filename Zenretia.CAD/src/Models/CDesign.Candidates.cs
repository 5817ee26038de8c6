/*
 * Finds candidate features among a design's paths: runs of nearly collinear edges, corners that
 * may belong to a curve, path ends close to other path ends, and very short edges. Each public
 * finder keeps visible, unlocked CPath entities that are not on an excluded layer type, then works
 * on each path. The per-path helpers walk edges by index and wrap with modulo on closed paths.
 * They share their progress through a state struct passed by ref. Straight-run search first marks
 * the edges that curve candidates cover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public partial class CDesign
    {
        /// <summary>
        /// Appends every path's runs to one list, so the result keeps entity order and then each
        /// path's own run order.
        /// </summary>
        public List<StraightCandidateRun> FindStraightCandidates(double maxDeviation, double curveDeviation)
        {
            List<StraightCandidateRun> results = new List<StraightCandidateRun>();
            foreach( CEntity entity in this.Entities )
            {
                if( !entity.IsVisible ) continue;
                if( entity.IsLocked ) continue;
                if( !(entity is CPath path) ) continue;

                // Only these four layer types are skipped here; FindDetachedEndpoints uses a wider
                // set.
                CLayerType densityLayerType = path.Layer.Type;
                bool excludedLayer = densityLayerType == CLayerType.Density2 ||
                    densityLayerType == CLayerType.Density6 || densityLayerType ==
                    CLayerType.Density68 || densityLayerType == CLayerType.Density69;
                if(excludedLayer) continue;

                AddStraightRuns( results, path, maxDeviation, curveDeviation );
            }
            return results;
        }

        /// <summary>
        /// Does no visibility, lock or layer filtering, so it works on any single path it is given.
        /// </summary>
        public static List<StraightCandidateRun> FindStraightCandidates(CPath path,
            double maxDeviation, double curveDeviation)
        {
            List<StraightCandidateRun> results = new List<StraightCandidateRun>();
            AddStraightRuns( results, path, maxDeviation, curveDeviation );
            return results;
        }

        /// <summary>
        /// Each open path gives two end vertices, and every end is compared with the ends of each
        /// later path.
        /// </summary>
        public HashSet<CObject> FindDetachedEndpoints(double maxLength)
        {
            // The state is passed by ref, so changes made by RecordVertexPair carry over
            // between calls.
            DetachedEndpointState state = default;
            // Set before the loop because it is read there as the length limit for the third tuple
            // item.
            state.Weight = maxLength;
            List<(CVertex, CVertex, bool)> candidates = new List<(CVertex, CVertex, bool)>();
            foreach( CEntity entity in this.Entities )
            {
                if( !entity.IsVisible ) continue;
                if( entity.IsLocked ) continue;
                if( !(entity is CPath path) ) continue;
                if( path.IsClosed ) continue;

                CLayerType densityLayerType = path.Layer.Type;
                // Relies on enum ordering: every value declared from Density1 through Density5 is
                // excluded, plus 68 and 69.
                bool excludedLayer = (densityLayerType >= CLayerType.Density1 &&
                    densityLayerType <= CLayerType.Density5) ||
                    densityLayerType == CLayerType.Density68 ||
                    densityLayerType == CLayerType.Density69;
                if(excludedLayer) continue;

                // The start is the first edge's PrevVertex and the end is the last edge's
                // NextVertex; paths lacking either end are dropped.
                CVertex? v1 = path.Segments[0].Edges[0].PrevVertex;
                SegmentCollection segments = path.Segments;
                EdgeCollection lastEdges = segments[segments.Count - 1].Edges;
                CVertex? v2 = lastEdges[lastEdges.Count - 1].NextVertex;
                if(v1 == null || v2 == null)
                    continue;
                candidates.Add( (v1, v2, path.Length > state.Weight) );
            }

            // Created only after all candidates are gathered and before any RecordVertexPair call.
            state.Objects = new HashSet<CObject>();
            for( int i = 0; i < candidates.Count; i++ )
            {
                // A path longer than maxLength also has its own two ends paired with each other.
                if( candidates[i].Item3 )
                    RecordVertexPair( candidates[i].Item1, candidates[i].Item2, ref state );
                // j starts past i, so each unordered pair of paths is compared once across four
                // end combinations. For 3 paths that is 3 pairs × 4 = 12 calls, plus up to 3
                // own-end calls.
                for( int j = i + 1; j < candidates.Count; j++ )
                {
                    RecordVertexPair( candidates[i].Item1, candidates[j].Item1, ref state );
                    RecordVertexPair( candidates[i].Item1, candidates[j].Item2, ref state );
                    RecordVertexPair( candidates[i].Item2, candidates[j].Item1, ref state );
                    RecordVertexPair( candidates[i].Item2, candidates[j].Item2, ref state );
                }
            }
            return state.Objects;
        }

        public HashSet<CObject> FindStuckPoints(double maxGap)
        {
            StuckPointContext context = new StuckPointContext();
            HashSet<CObject> results = new HashSet<CObject>();
            context.Tolerance = maxGap;
            foreach( CEntity entity in this.Entities )
            {
                if( !entity.IsVisible ) continue;
                if( entity.IsLocked ) continue;
                if( !(entity is CPath path) ) continue;

                CLayerType densityLayerType = path.Layer.Type;
                bool excludedLayer = densityLayerType == CLayerType.Density2 ||
                    densityLayerType == CLayerType.Density6 || densityLayerType ==
                    CLayerType.Density68 || densityLayerType == CLayerType.Density69;
                if(excludedLayer) continue;

                // Paths with fewer than two edges have no neighbour to compare a short edge
                // against.
                List<CEdge> edges = path.Edges().ToList();
                if(edges.Count < 2) continue;
                // Holds the straight distance between each edge's end vertices, not the arc length
                // of curved edges.
                double[] edgeVectorLengths = new double[edges.Count];
                for( int i = 0; i < edges.Count; i++ )
                {
                    CVertex? v1Start = edges[i].PrevVertex;
                    CVertex? v1End = edges[i].NextVertex;
                    if(v1Start == null || v1End == null)
                    {
                        edgeVectorLengths[i] = IntConstants.DoubleConstant( 18 );
                        continue;
                    }

                    Vector2d seg1 = v1End.Position - v1Start.Position;
                    edgeVectorLengths[i] = seg1.Length;
                }

                // Computed lazily, at most once per path, and only when some short edge needs the
                // intersection test.
                List<SelfIntersectionHit>? selfIntersections = null;
                for(int i = 0; i < edges.Count; i++)
                {
                    // Only edges no longer than the gap tolerance are considered.
                    if(edgeVectorLengths[i] > context.Tolerance) continue;
                    // A result of zero or less means neither neighbour is positive, so the edge
                    // has nothing to be measured against.
                    double neighbourLength = MinPositiveNeighbour( edgeVectorLengths, i, path.IsClosed );
                    if(neighbourLength <= 0) continue;
                    // Short edges that are not longer than this multiple of their neighbour are
                    // flagged at once. Longer ones are dropped only if every self-intersection
                    // passes the filter, and an empty intersection list passes.
                    if(edgeVectorLengths[i] > neighbourLength * IntConstants.DoubleConstant( 43 ))
                    {
                        SelfIntersectionFilter filter = new SelfIntersectionFilter();
                        filter.Limits = context;
                        if(selfIntersections == null)
                            selfIntersections = path.FindSelfIntersections();
                        filter.Start = edges[i].PrevVertex.Position;
                        filter.End = edges[i].NextVertex.Position;
                        if(selfIntersections.All( filter.Accepts ))
                            continue;
                    }
                    // Both ends of the flagged edge are added; the set removes vertices shared
                    // with a neighbouring flagged edge.
                    results.Add( edges[i].PrevVertex );
                    results.Add( edges[i].NextVertex );
                }
            }
            return results;
        }

        /// <summary>
        /// Returns the smaller positive length of the edge before and the edge after index. Closed
        /// paths wrap across both ends. If neither is positive, the result is zero or below.
        /// Example: lengths [5, 0.1, 3] at index 1 gives 3; an open path [0.1, 4] at index 0 gives
        /// 4.
        /// </summary>
        private static double MinPositiveNeighbour(double[] lengths, int index, bool closed)
        {
            double previous = 0;
            int count = lengths.Length;
            if(index > 0)
                previous = lengths[index - 1];
            else if(closed && count > 1)
                previous = lengths[count - 1];

            double next = 0;
            if(index < count - 1) next = lengths[index + 1];
            else
            {
                if(closed && count > 1)
                    next = lengths[0];
            }
            // A non-positive next is ignored, so the previous value, possibly zero, is returned.
            if(next > 0)
            {
                if(previous <= 0 || next < previous)
                    previous = next;
            }
            return previous;
        }

        /// <summary>
        /// Classifies each corner between consecutive line edges and groups consecutive non-zero
        /// corners into runs that ExtractRuns records.
        /// </summary>
        private static void FindCurveCandidates2(List<CurveCandidateRun> runs, CPath path, double maxDeviation)
        {
            CurveFitState state = default;
            state.CurveRuns = runs;
            state.Path = path;
            state.Edges = state.Path.Edges().ToList();
            if(state.Edges.Count < 4) return;
            // Counts corners: a closed path has one per edge, including the wrap from last to
            // first, and an open path has one fewer.
            state.Count = state.Path.IsClosed ? state.Edges.Count : state.Edges.Count - 1;

            state.Indices = new int[state.Count];
            state.Lengths = new double[state.Count];
            state.Offsets = new double[state.Count];
            double[] samples = ComputeCornerAngles( state.Edges, state.Count );
            bool[] loopSections = FindCurvatureExtrema( state.Path, state.Edges );

            for(int i = 0; i < state.Count; i++)
            {
                CEdge edge = state.Edges[i];
                CEdge next = state.Edges[(i + 1) % state.Edges.Count];
                // Only corners between two line edges, neither marked by FindCurvatureExtrema, are
                // classified; the rest keep index 0 and break runs.
                if(!edge.IsLine || !next.IsLine) continue;
                if(loopSections[i] || loopSections[(i + 1) % state.Edges.Count]) continue;

                Vector2d v1 = EdgeVector( edge );
                Vector2d v2 = EdgeVector( next );
                if(v1.LengthSquared() <= 0 || v2.LengthSquared() <= 0) continue;
                double cross = v1.X * v2.Y - v1.Y * v2.X;
                double dot = v1.X * v2.X + v1.Y * v2.Y;
                // Signed turning angle from atan2 of cross and dot, then scaled; the sign gives
                // the turn direction.
                double angle = Math.Atan2( cross, dot ) * IntConstants.DoubleConstant( 71 );
                state.Lengths[i] = angle;
                double absAngle = Math.Abs( angle );
                // A small turn is class 1; a turn above the upper bound stays 0; turns in between
                // are class 2 only if SolveCurveParameter's result is within maxDeviation.
                if(absAngle < IntConstants.DoubleConstant( 30 ))
                {
                    state.Indices[i] = 1;
                    continue;
                }
                if(absAngle > IntConstants.DoubleConstant( 72 )) continue;

                state.Offsets[i] = SolveCurveParameter( edge.PrevVertex.Position,
                    edge.NextVertex.Position, next.NextVertex.Position );
                if(state.Offsets[i] <= maxDeviation)
                    state.Indices[i] = 2;
            }

            // Marks first and clears in a second pass because IsSplitValid reads state.Indices;
            // clearing during the first loop would change the result for later corners.
            bool[] isolated = new bool[state.Count];
            for(int i = 0; i < state.Count; i++)
            {
                if(state.Indices[i] != 0)
                    isolated[i] = IsSplitValid( samples, state.Indices, 0, 1, i, state.Path.IsClosed );
            }
            for(int i = 0; i < state.Count; i++)
            {
                if(isolated[i])
                    state.Indices[i] = 0;
            }

            // If an edge appears in several sections, the later section wins.
            state.EdgeSections = new Dictionary<CEdge, CSection>();
            foreach(CSection section in state.Path.Sections)
            {
                foreach(CEdge sectionEdge in section.Edges)
                    state.EdgeSections[sectionEdge] = section;
            }

            // A closed path whose corners are all classified becomes one wrapping run covering
            // every corner.
            if(state.Path.IsClosed && state.Indices.All( index => index != 0 ))
            {
                ExtractRuns( 0, state.Count, true, ref state );
                return;
            }

            // On a closed path, scanning starts just after the first zero corner, so a run
            // crossing the wrap point is not cut in two.
            int offset = 0;
            if(state.Path.IsClosed)
                offset = Array.FindIndex( state.Indices, index => index == 0 ) + 1;

            int runStart = -1;
            // The extra pass at k == Count flushes a run still open at the end. Example: closed,
            // Indices [1,0,2,2,0] gives offset 2 and runs (2,2) and (5,1); starts stay unwrapped.
            for(int k = 0; k <= state.Count; k++)
            {
                // Math.Max keeps the modulo from dividing by zero.
                int position = (offset + k) % Math.Max( 1, state.Count );
                if(k != state.Count && state.Indices[position] != 0)
                {
                    if(runStart < 0)
                        runStart = offset + k;
                }
                else if(runStart >= 0)
                {
                    ExtractRuns( runStart, offset + k - runStart, false, ref state );
                    runStart = -1;
                }
            }
        }

        /// <summary>
        /// Splits a path's edges into runs greedily. Each run grows one edge at a time while the
        /// corner qualifies and all interior vertices stay within maxDeviation of the run's chord.
        /// </summary>
        private static void AddStraightRuns(List<StraightCandidateRun> runs, CPath path,
            double maxDeviation, double curveDeviation)
        {
            RingState ring = default;
            ring.StraightRuns = runs;
            ring.SourcePath = path;
            ring.LineEdges = ring.SourcePath.Edges().ToList();
            ring.Total = ring.LineEdges.Count;
            if(ring.Total < 2) return;

            ring.Visited = new bool[ring.Total];
            // Edges covered by curve candidates are marked, with indices wrapped around the path.
            foreach(CurveCandidateRun curve in FindCurveCandidates( ring.SourcePath, curveDeviation ))
            {
                for(int k = 0; k < curve.EdgeCount; k++)
                    ring.Visited[(curve.FirstEdgeIndex + k) % ring.Total] = true;
            }

            ring.Cursor = ring.SourcePath.IsClosed ? ring.Total : ring.Total - 1;
            int first = 0;
            // For a closed path, the scan starts right after the first corner that does not join,
            // so a straight run is not split at index 0. If every corner joins, it starts at 0.
            if(ring.SourcePath.IsClosed)
            {
                for(int i = 0; i < ring.Total; i++)
                {
                    if(IsBoundaryStart( i, ref ring ) && IsStraightSpan( ring.LineEdges, i, 2, maxDeviation ))
                        continue;
                    first = (i + 1) % ring.Total;
                    break;
                }
            }

            ring.SectionMap = new Dictionary<CEdge, CSection>();
            foreach(CSection section in ring.SourcePath.Sections)
            {
                foreach(CEdge sectionEdge in section.Edges)
                    ring.SectionMap[sectionEdge] = section;
            }

            int runStart = first;
            int runLength = 1;
            // Tests Total - 1 corners, so every edge lands in exactly one run. Example: 4 open
            // edges that break only at corner 1 give runs (0,2) and (2,2).
            for(int k = 0; k < ring.Total - 1; k++)
            {
                int index = (first + k) % ring.Total;
                if(IsBoundaryStart( index, ref ring ) &&
                    IsStraightSpan( ring.LineEdges, runStart, runLength + 1, maxDeviation ))
                {
                    runLength++;
                    continue;
                }
                AddCandidateRun( runStart, runLength, ref ring );
                runStart = (index + 1) % ring.Total;
                runLength = 1;
            }
            // Emits the run still open when the loop ends.
            AddCandidateRun( runStart, runLength, ref ring );
        }

        /// <summary>
        /// A CNotch always counts; any other vertex counts only with a Landmark or grading.
        /// </summary>
        internal static bool IsFreeVertex(CVertex vertex)
        {
            if(!(vertex is CNotch))
                return vertex.Landmark is not null || vertex.HasGrading;
            return true;
        }

        /// <summary>
        /// Checks count edges starting at start, wrapping on the list. Only interior vertices are
        /// tested, since both ends lie on the chord. A single edge passes whenever its chord is
        /// non-zero.
        /// </summary>
        private static bool IsStraightSpan(List<CEdge> edges, int start, int count, double tolerance)
        {
            int total = edges.Count;
            Vector2d origin = edges[start].PrevVertex.Position;
            Vector2d chord = edges[(start + count - 1) % total].NextVertex.Position - origin;
            double chordLength = chord.Length;
            // A span that returns to its starting point has no direction, so it is never straight.
            if(chordLength <= 0)
                return false;

            for(int k = 0; k < count - 1; k++)
            {
                Vector2d point = edges[(start + k) % total].NextVertex.Position - origin;
                // Perpendicular distance to the chord is |cross| / chord length. Example: chord
                // (10,0) and point (5,0.3) give |−3| / 10 = 0.3.
                if(Math.Abs( point.X * chord.Y - point.Y * chord.X ) / chordLength > tolerance)
                    return false;
            }
            return true;
        }
    }
}
