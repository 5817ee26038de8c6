/*
 * Iterator objects that let a CPath be walked lazily. PathVertexEnumerator flattens the path's
 * segments and their edges into one sequence of vertices. PathPositionIterator,
 * FilteredPathPositionIterator and NotchIterator each pull from SourcePath.Vertices(): the first
 * passes along every item, the second only those the unlinked-vertex predicate accepts, and the
 * third only the CNotch ones. Each type is both the sequence and its own enumerator, driven by an
 * integer state. GetEnumerator hands out the object itself when it is idle and on its creating
 * thread, MoveNext advances the wrapped enumerator, and Dispose releases whatever inner enumerator
 * the state says is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    internal sealed partial class CurvePointEnumerator : IEnumerable<Vector2d>, IEnumerable
    {
        /// <summary>
        /// Hands back this same object only when it is in state -2 and the caller is on the thread
        /// whose id was stored in version. Any other call gets a new enumerator in state 0 with the
        /// same Path, so two loops over one sequence never share a position.
        /// </summary>
        [DebuggerHidden]
        IEnumerator<Vector2d> IEnumerable<Vector2d>.GetEnumerator()
        {
            CurvePointEnumerator enumerator;
            if (state == -2 && version == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new CurvePointEnumerator(0);
                enumerator.Path = Path;
            }
            // Assigned on both branches, so a reused object and a fresh copy start from the same
            // Distance value.
            enumerator.distance = Distance;
            return enumerator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Vector2d>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// Yields, as CPosition values, only the vertices of SourcePath that
    /// DelegateCache.Instance.IsVertexUnlinked accepts, keeping the order Vertices() returns them
    /// in.
    /// </summary>
    internal sealed class FilteredPathPositionIterator : IEnumerable<CPosition>, IEnumerable, IEnumerator<CPosition>, IEnumerator, IDisposable
    {
        /// <summary>
        /// State codes: -2 idle (what Dispose leaves), 0 ready to start, -3 inside the vertex
        /// enumerator, 1 paused after yielding, -1 building, finished or failed. Only -3 and 1 mean
        /// vertices is open.
        /// </summary>
        private int state;
        private CPosition current;
        /// <summary>
        /// Holds the creating thread's managed id, compared in GetEnumerator to decide whether this
        /// instance may be reused.
        /// </summary>
        private int version;
        public CPath SourcePath;
        private IEnumerator<CVertex> vertices;

        [DebuggerHidden]
        public FilteredPathPositionIterator(int state)
        {
            this.state = state;
            version = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            // Only states -3 and 1 have an open inner enumerator to release. Ending in -2 makes a
            // later MoveNext fall to the default case and return false.
            int previousState = state;
            if (previousState == -3 || previousState == 1)
            {
                DisposeVertices();
            }
            vertices = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            try
            {
                switch (state)
                {
                    case 0:
                        // Set to -1 while the enumerator is built, so if Vertices() or Where
                        // throws, the Dispose in the catch finds nothing flagged open.
                        state = -1;
                        // Built on the first MoveNext rather than in GetEnumerator, so the
                        // predicate runs only as items are pulled.
                        vertices = SourcePath.Vertices().Where(DelegateCache.Instance.IsVertexUnlinked).GetEnumerator();
                        state = -3;
                        break;
                    case 1:
                        state = -3;
                        break;
                    // States -1 and -2 mean finished, failed or disposed, so enumeration stops
                    // without touching vertices.
                    default:
                        return false;
                }
                if (vertices.MoveNext())
                {
                    current = vertices.Current;
                    state = 1;
                    return true;
                }
                // Exhausted: the inner enumerator is released and state is left at -1, so further
                // calls return false.
                DisposeVertices();
                vertices = null;
                return false;
            }
            catch
            {
                ((IDisposable)this).Dispose();
                // Any exception first disposes the inner enumerator and then propagates unchanged.
                throw;
            }
        }

        private void DisposeVertices()
        {
            state = -1;
            if (vertices != null)
            {
                vertices.Dispose();
            }
        }

        CPosition IEnumerator<CPosition>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            // A new pass needs a fresh GetEnumerator call instead.
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        IEnumerator<CPosition> IEnumerable<CPosition>.GetEnumerator()
        {
            // Same reuse rule as the other iterators: this instance is reused only when idle on
            // its creating thread, otherwise a copy in state 0 shares SourcePath.
            FilteredPathPositionIterator iterator;
            if (state == -2 && version == Environment.CurrentManagedThreadId)
            {
                state = 0;
                iterator = this;
            }
            else
            {
                iterator = new FilteredPathPositionIterator(0);
                iterator.SourcePath = SourcePath;
            }
            return iterator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<CPosition>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// Uses the same state machine as FilteredPathPositionIterator but passes along only vertices
    /// that are CNotch instances.
    /// </summary>
    internal sealed class NotchIterator : IEnumerable<CNotch>, IEnumerable, IEnumerator<CNotch>, IEnumerator, IDisposable
    {
        private int state;
        private CNotch current;
        private int version;
        public CPath SourcePath;
        private IEnumerator<CNotch> notches;

        [DebuggerHidden]
        public NotchIterator(int state)
        {
            this.state = state;
            version = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            int previousState = state;
            if (previousState == -3 || previousState == 1)
            {
                DisposeNotches();
            }
            notches = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            try
            {
                switch (state)
                {
                    case 0:
                        state = -1;
                        // OfType skips both null entries and non-notch vertices. For example,
                        // vertices [plain, N1, plain, N2] yield N1 then N2.
                        notches = SourcePath.Vertices().OfType<CNotch>().GetEnumerator();
                        state = -3;
                        break;
                    case 1:
                        state = -3;
                        break;
                    default:
                        return false;
                }
                if (notches.MoveNext())
                {
                    current = notches.Current;
                    state = 1;
                    return true;
                }
                DisposeNotches();
                notches = null;
                return false;
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        private void DisposeNotches()
        {
            state = -1;
            if (notches != null)
            {
                notches.Dispose();
            }
        }

        CNotch IEnumerator<CNotch>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        IEnumerator<CNotch> IEnumerable<CNotch>.GetEnumerator()
        {
            NotchIterator iterator;
            if (state == -2 && version == Environment.CurrentManagedThreadId)
            {
                state = 0;
                iterator = this;
            }
            else
            {
                iterator = new NotchIterator(0);
                iterator.SourcePath = SourcePath;
            }
            return iterator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<CNotch>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// The unfiltered counterpart: every item from SourcePath.Vertices() becomes the current
    /// CPosition, in the same order.
    /// </summary>
    internal sealed class PathPositionIterator : IEnumerable<CPosition>, IEnumerable, IEnumerator<CPosition>, IEnumerator, IDisposable
    {
        private int state;
        private CPosition current;
        private int version;
        public CPath SourcePath;
        private IEnumerator<CVertex> vertices;

        [DebuggerHidden]
        public PathPositionIterator(int state)
        {
            this.state = state;
            version = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            int previousState = state;
            if (previousState == -3 || previousState == 1)
            {
                DisposeVertices();
            }
            vertices = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            try
            {
                switch (state)
                {
                    case 0:
                        state = -1;
                        vertices = SourcePath.Vertices().GetEnumerator();
                        state = -3;
                        break;
                    case 1:
                        state = -3;
                        break;
                    default:
                        return false;
                }
                if (vertices.MoveNext())
                {
                    current = vertices.Current;
                    state = 1;
                    return true;
                }
                DisposeVertices();
                vertices = null;
                return false;
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        private void DisposeVertices()
        {
            state = -1;
            if (vertices != null)
            {
                vertices.Dispose();
            }
        }

        CPosition IEnumerator<CPosition>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        IEnumerator<CPosition> IEnumerable<CPosition>.GetEnumerator()
        {
            PathPositionIterator iterator;
            if (state == -2 && version == Environment.CurrentManagedThreadId)
            {
                state = 0;
                iterator = this;
            }
            else
            {
                iterator = new PathPositionIterator(0);
                iterator.SourcePath = SourcePath;
            }
            return iterator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<CPosition>)this).GetEnumerator();
        }
    }

    internal sealed partial class PathVertexEnumerator : IEnumerable<CVertex>, IEnumerable, IEnumerator<CVertex>, IEnumerator, IDisposable
    {
        /// <summary>
        /// State codes: 0 start, -3 between segments with only segments open, -4 inside a segment
        /// with both enumerators open, 1 paused after an edge's PrevVertex, 2 paused after the
        /// closing vertex, -1 done, -2 disposed.
        /// </summary>
        private int state;
        private CVertex current;
        /// <summary>
        /// Holds the creating thread's managed id, not a position in the path.
        /// </summary>
        private int index;
        public CPath Source;
        /// <summary>
        /// The PrevVertex of the first edge of the first segment, captured once so the path's end
        /// vertex is skipped when it is that same object.
        /// </summary>
        private CVertex previousVertex;
        private IEnumerator<CSegment> segments;
        private CSegment segment;
        private IEnumerator<CEdge> edges;

        [DebuggerHidden]
        public PathVertexEnumerator(int state)
        {
            this.state = state;
            index = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            int previousState = state;
            // States -4 and 1 hold both the edges and segments enumerators, while -3 and 2 hold
            // only segments. The finally releases segments even if disposing edges throws.
            if (previousState == -4 || previousState == -3 || previousState == 1 || previousState == 2)
            {
                try
                {
                    if (previousState == -4 || previousState == 1)
                    {
                        DisposeEdges();
                    }
                }
                finally
                {
                    DisposeSegments();
                }
            }
            previousVertex = null;
            segment = null;
            segments = null;
            edges = null;
            state = -2;
        }

        /// <summary>
        /// Yields each edge's non-null PrevVertex in segment order, then at most one more vertex:
        /// the final segment's last NextVertex, unless it closes back onto an already yielded
        /// vertex. For example, A→B, B→C gives A, B, C, while A→B, B→C, C→A gives only A, B, C.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            try
            {
                CPath path = Source;
                switch (state)
                {
                    case 0:
                        state = -1;
                        // Null when there are no segments or the first segment has no edges; the
                        // guard keeps the indexing from running on empty collections.
                        previousVertex = path.Segments.Count > 0 && path.Segments[0].Edges.Count > 0 ? path.Segments[0].Edges[0].PrevVertex : null;
                        segments = path.Segments.GetEnumerator();
                        state = -3;
                        break;
                    case 1:
                        // Resumes the inner edge loop right after the PrevVertex that was last
                        // yielded.
                        state = -4;
                        break;
                    case 2:
                        // After the closing vertex the segment is cleared and control returns to
                        // the segment loop.
                        state = -3;
                        segment = null;
                        break;
                    default:
                        return false;
                }

                while (true)
                {
                    if (state == -4)
                    {
                        // Edges whose PrevVertex is null are skipped and do not end the segment.
                        while (edges.MoveNext())
                        {
                            CVertex vertex = edges.Current.PrevVertex;
                            if (vertex != null)
                            {
                                current = vertex;
                                state = 1;
                                return true;
                            }
                        }
                        DisposeEdges();
                        edges = null;

                        // The segment's own start vertex, compared below so a single closed
                        // segment does not repeat its start.
                        CVertex first = segment.Edges[0].PrevVertex;
                        SegmentCollection pathSegments = path.Segments;
                        // Only the final segment, matched by reference, can yield its end vertex.
                        // For earlier segments no end vertex is produced here.
                        if (ReferenceEquals(segment, pathSegments[pathSegments.Count - 1]))
                        {
                            EdgeCollection segmentEdges = segment.Edges;
                            CVertex last = segmentEdges[segmentEdges.Count - 1].NextVertex;
                            // Both reference checks are needed: first covers a segment that closes
                            // on itself, previousVertex covers a path whose end meets the first
                            // segment's start.
                            if (last != null && !ReferenceEquals(last, first) && !ReferenceEquals(last, previousVertex))
                            {
                                current = last;
                                state = 2;
                                return true;
                            }
                        }
                        segment = null;
                    }

                    if (!segments.MoveNext())
                    {
                        break;
                    }
                    segment = segments.Current;
                    // The new edges enumerator is opened and state switches to -4, so the top of
                    // the loop drains it on the next pass.
                    edges = segment.Edges.GetEnumerator();
                    state = -4;
                }

                // No segments are left, so the outer enumerator is released and state ends at -1.
                DisposeSegments();
                segments = null;
                return false;
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        private void DisposeSegments()
        {
            // State -1 marks the walk finished, with no enumerator left to release.
            state = -1;
            if (segments != null)
            {
                segments.Dispose();
            }
        }

        private void DisposeEdges()
        {
            // State -3 records that only the segments enumerator remains open after the edges are
            // released.
            state = -3;
            if (edges != null)
            {
                edges.Dispose();
            }
        }

        CVertex IEnumerator<CVertex>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }
}
