/*
 * Implements CPath's geometric edits: whole-path transform, translate, rotate, mirror and scale,
 * plus three ways of moving only some vertices. The whole-path methods hand each vertex from
 * Vertices() to a small context object that holds the parameters. The selection moves split the
 * path into runs of edges, give each run's end vertices either the offset v or zero, and collect
 * new positions from GetVertexDisplacements. Those positions are written back only if no two
 * consecutive results lie near each other. Every method that changes vertices finishes with
 * UpdateCache, directly or through Translate.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// A path drawing entity.
    /// </summary>
    public partial class CPath : CCurve, IDirectionObject
    {
        /// <inheritdoc/>
        public override void Transform(Matrix3x2d m)
        {
            // The matrix goes into Transform2 and TransformVertex maps each vertex in place; the
            // cache is rebuilt only once, after every vertex has moved.
            TransformContext transform = new TransformContext();
            transform.Transform2 = m;

            // apply generalized CTM transform
            Vertices().ForEach(transform.TransformVertex);

            // update cached data
            UpdateCache();
        }
        /// <inheritdoc/>
        public override void Translate(Vector2d v)
        {
            TranslateContext translate = new TranslateContext();
            translate.Offset = v;

            // apply translation to all vertices
            Vertices().ForEach(translate.ShiftVertex);

            // update cached data
            UpdateCache();
        }
        /// <inheritdoc/>
        public override void Rotate(Vector2d v, double r)
        {
            // The pivot v and the value r are stored as Center and Factor, and ScaleVertex applies
            // them to each vertex.
            RotateContext rotate = new RotateContext();
            rotate.Center = v;
            rotate.Factor = r;

            // apply rotation transform
            Vertices().ForEach(rotate.ScaleVertex);

            // update cached data
            UpdateCache();
        }
        /// <inheritdoc/>
        public override void Mirror(Vector2d v0, Vector2d v1)
        {
            // The two points given to Mirror are stored as Min and Max, and ClampVertex applies
            // them to each vertex.
            MirrorContext mirror = new MirrorContext();
            mirror.Min = v0;
            mirror.Max = v1;

            // apply mirror transform (using given axis)
            Vertices().ForEach(mirror.ClampVertex);

            // update cached data
            UpdateCache();

            // The winding check runs after the cache update and only for closed paths; a closed
            // path that tests clockwise is reversed, so Mirror never leaves a closed path
            // clockwise.
            if (IsClosed)
            {
                if (IsClockwise)
                {
                    Reverse();
                }
            }
        }
        /// <inheritdoc/>
        public override void Scale(double scale)
        {
            List<CVertex> pathvtxs = default(List<CVertex>);
            int p = default(int);
            ScaleContext scaler = new ScaleContext();
            scaler.Value = scale;

            // apply scale transform
            pathvtxs = Vertices().ToList();
            pathvtxs.ForEach(scaler.ApplyValue);

            // remove duplicates
            p = 1;
            // Each vertex is compared with the one before it. For A,B,C,D with C landing near B:
            // at p=2 C is removed, the list becomes A,B,D, and p is decremented and then
            // incremented, so it stays at 2 and B is compared with D next. A run of coincident
            // vertices thus collapses to its first vertex.
            while (p < pathvtxs.Count)
            {
                if (pathvtxs[p - 1].Position.IsNear(pathvtxs[p].Position, IntConstants.DoubleConstant(2)))
                {
                    // remove dup and all segments referring to it
                    RemoveVertex(pathvtxs[p]);
                    pathvtxs.RemoveAt(p);
                    p--;
                }
                p++;
            }

            // update cached data
            UpdateCache();
        }
        /// <summary>
        /// Scale path (using both axes)
        /// </summary>
        /// <param name="scale"></param>
        public void Scale(Vector2d scale)
        {
            List<CVertex> pathvtxs = null;
            int p = 0;
            VectorScaleContext scaler = new VectorScaleContext();
            scaler.Delta = scale;

            // apply 2-axis scale transform
            pathvtxs = Vertices().ToList();
            // Same steps as Scale(double), but VectorScaleContext takes a separate factor per
            // axis, so the same merge of coincident neighbours follows.
            pathvtxs.ForEach(scaler.ApplyDelta);

            // remove duplicates
            p = 1;
            while (p < pathvtxs.Count)
            {
                if (pathvtxs[p - 1].Position.IsNear(pathvtxs[p].Position, IntConstants.DoubleConstant(2)))
                {
                    // remove dup and all segments referring to it
                    RemoveVertex(pathvtxs[p]);
                    pathvtxs.RemoveAt(p);
                    p--;
                }
                p++;
            }

            // update cached data
            UpdateCache();
        }

        /// <inheritdoc/>
        public override void SelectedGlobalTranslate(Vector2d v)
        {
            //move selected vertices to specified vector, will try to smooth move as possible
            if (IsLocked) { return; }

            // An edgeless path has nothing to move, and the run splitting below needs at least one
            // edge so that every run is non-empty.
            List<CEdge> edges = Edges().ToList<CEdge>();

            if (edges.Count == 0) { return; }

            SegmentCollection segments = Segments;

            // If any segment matches IsSegmentLinked, corner vertices split the edge runs below;
            // otherwise notch vertices do.
            bool nonLinearPathFlag = segments.Any(DelegateCache.Instance.IsSegmentLinked);

            //check if selected vertices forms nice line with each other
            List<CVertex> selectedVerts = Vertices().Where(
                DelegateCache.Instance.IsVertexLinked).ToList<CVertex>();

            if (selectedVerts.Count == 0)
            {
                return;
            }

            // When every vertex matches, the move is a plain Translate of the whole path, which
            // also updates the cache.
            if (selectedVerts.Count == Vertices().Count())
            {
                Translate(v); return;
            }
            // determine if selected vertices are all the starting point vertice of a path - special case
            if (!IsClosed)
            {
                // On an open, continuous path whose first and last vertices lie near each other,
                // selecting just one of those two, or exactly both, makes the method return with
                // nothing moved.
                if (IsContinuous)
                {
                    CVertex x = default(CVertex);
                    x = Segments[0].Edges[0].StartVertex;

                    SegmentCollection path1Segs = Segments;

                    EdgeCollection xrz = path1Segs[path1Segs.Count - 1].Edges;
                    CVertex y = xrz[xrz.Count - 1].EndVertex;

                    if (x != null)
                    {
                        if (y != null)
                        {
                            if (x.Position.IsNear(y.Position, IntConstants.DoubleConstant(9)))
                            {
                                if (selectedVerts.Count == 1)
                                {
                                    if (x.IsSelected || y.IsSelected)
                                    {
                                        return;
                                    }
                                }
                                if (selectedVerts.Count == 2)
                                {
                                    if (x.IsSelected && y.IsSelected)
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Edges are grouped into runs. A new run starts after an edge whose end vertex is
            // selected, or, when it is not selected, is a corner or a notch as chosen by the flag.
            // The last edge never opens a run, so no run is left empty.
            List<List<CEdge>> wholePointPath = new List<List<CEdge>>();
            wholePointPath.Add(new List<CEdge>());
            int segCounter = 0;


            for (int i = 0; i < edges.Count; i++)
            {
                CEdge edge = edges[i];

                // got to next one
                wholePointPath[segCounter].Add(edge);

                // no new run after the last edge
                if (i == edges.Count - 1) { continue; }

                CVertex end = edge.EndVertex;
                if (end == null) { continue; }

                if (!end.IsSelected)
                {
                    // An unselected end vertex of the wrong kind keeps the current run going.
                    if (nonLinearPathFlag ? !end.IsCorner : !end.IsNotch) { continue; }
                }
                wholePointPath.Add(new List<CEdge>());
                segCounter += 1;
            }

            Dictionary<CVertex, Vector2d> dict = new Dictionary<CVertex, Vector2d>();
            foreach (List<CEdge> list in wholePointPath)
            {

                // A run's ends receive v only if they are selected and zero otherwise, so
                // GetVertexDisplacements returns positions for the run's vertices from those two
                // end offsets.
                CVertex first = list[0].StartVertex;
                CVertex last = list[list.Count - 1].EndVertex;
                if (first == null || last == null) { continue; }

                Vector2d a = Vector2d.Zero, b = Vector2d.Zero;
                if (first.IsSelected)
                {
                    a = v;
                }
                if (last.IsSelected)
                {
                    b = v;
                }

                foreach (KeyValuePair<CVertex, Vector2d> kvp in GetVertexDisplacements(list, a, b))
                {
                    // A vertex shared by two adjacent runs keeps the value from the earlier run;
                    // later values for it are ignored.
                    if (!dict.TryGetValue(kvp.Key, out _))
                    {
                        dict.Add(kvp.Key, kvp.Value);
                    }
                }
            }

            // make path edge list
            // iterate over vertices - check if selected - if has neighbors set accordingly
            List<Vector2d> pathedges = new List<Vector2d>();

            // If two consecutive positions, in the order the dictionary enumerates them, lie near
            // each other, the method returns before anything is written, so the whole move is
            // abandoned and no vertex changes.
            foreach (KeyValuePair<CVertex, Vector2d> xa in dict)
            {
                Vector2d xb = xa.Value;
                if (pathedges.Count > 0)
                {
                    if (pathedges[pathedges.Count - 1].IsNear(xb, IntConstants.DoubleConstant(2))) { return; }
                }
                pathedges.Add(xb);
            }

            // Only vertices that received a position are changed; all others keep where they were.
            foreach (CVertex vertex in Vertices())
            {
                Vector2d pos;
                if (dict.TryGetValue(vertex, out pos))
                {
                    vertex.Position = pos;
                }
            }

            // clean up
            UpdateCache();
        }
        /// <inheritdoc/>
        public override void SelectedLocalTranslate(Vector2d v)
        {
            // Unlike the global move, this only shifts the vertices matching IsVertexLinkedAlt by
            // Offset, without spreading the move to their neighbours.
            LocalTranslateContext vertexTranslator = new LocalTranslateContext();
            vertexTranslator.Offset = v;
            // don't translate non-selected vertices
            List<CVertex> selectedVerts = Vertices().Where(DelegateCache.Instance.IsVertexLinkedAlt).ToList();

            // With no matching vertex the method returns early and the cache is left as it was.
            if (selectedVerts.Count == 0) { return; }

            selectedVerts.ForEach(vertexTranslator.MoveVertex);
            // clean up
            UpdateCache();
        }

        /// <inheritdoc/>
        public override void SelectedGradingTranslate(Vector2d v)
        {
            CVertex last = default, first = default;
            Vector2d endVec = default, startVec = default;

            if (IsLocked) { return; }
            if (Sections.Count == 0) { return; }

            // The method goes on only when exactly one position matches IsPositionLinked; zero or
            // several matches leave the path unchanged.
            if (Positions().Where(DelegateCache.Instance.IsPositionLinked).ToList().Count != 1)
            {
                return;
            }


            Dictionary<CVertex, Vector2d> moved = new Dictionary<CVertex, Vector2d>();
            List<Vector2d> pathedges;
            // Each section plays the part of an edge run: its first and last vertices get v when
            // selected, and a section with a null end vertex is skipped.
            foreach (CSection section in Sections)
            {
                List<CEdge> sectionEdges = section.Edges;
                last = sectionEdges[sectionEdges.Count - 1].EndVertex;
                first = section.Edges[0].StartVertex;

                if (first == null) { continue; }
                if (last == null) { continue; }

                startVec = Vector2d.Zero;
                endVec = Vector2d.Zero;


                if (first.IsSelected) { startVec = v; }
                if (last.IsSelected) { endVec = v; }

                foreach (KeyValuePair<CVertex, Vector2d> kvp in GetVertexDisplacements(section, startVec, endVec))
                {
                    // As in the global move, a vertex shared between sections keeps the first
                    // value it received.
                    if (!moved.TryGetValue(kvp.Key, out _))
                    {
                        moved.Add(kvp.Key, kvp.Value);
                    }
                }
            }

            pathedges = new List<Vector2d>();
            foreach (KeyValuePair<CVertex, Vector2d> kvp in moved)
            {
                Vector2d ydf = kvp.Value;
                if (pathedges.Count > 0)
                {
                    // Two consecutive positions lying near each other abandon the whole move
                    // before any vertex is written.
                    if (pathedges[pathedges.Count - 1].IsNear(ydf, IntConstants.DoubleConstant(2)))
                    {
                        return;
                    }
                }
                pathedges.Add(ydf);
            }

            foreach (CVertex vertex in Vertices())
            {
                Vector2d yex;
                if (moved.TryGetValue(vertex, out yex))
                {
                    vertex.Position = yex;
                }
            }

            // clean up
            UpdateCache();
        }

        /// <summary>
        /// Lets a section be passed directly by forwarding its edge list to the edge-based
        /// overload.
        /// </summary>
        private Dictionary<CVertex, Vector2d> GetVertexDisplacements(CSection a, Vector2d v0, Vector2d v1) =>
    GetVertexDisplacements(a.Edges, v0, v1);
    }
}
