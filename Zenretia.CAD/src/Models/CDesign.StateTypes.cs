/*
 * Helper types nested in CDesign: a per-piece table that rebuilds cached allowance and notch path
 * lists, a drawer that paints pieces onto a fixed painter and canvas, a filter that drops
 * self-intersection hits near a segment's two ends, several state structs, and a lazy enumerator
 * that samples points along a closed polygon's edges. The table and the drawer read their targets
 * from public fields, which callers must set before calling them. RebuildPiece switches the static
 * CPath.UseParallel flag on and off, so the flag is shared by everything using CPath at that time.
 */
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Runtime.InteropServices;
using SkiaSharp;
using Zenretia.CAD.Painting;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Numerics;
namespace Zenretia.CAD.Models;

/// <summary>
/// 裁断する生地のパターンを編集する一つのモデルです。<br/>
/// A model to edit a pattern of fabric to cut.
/// </summary>
/// <seealso cref="CObject"/>
public partial class CDesign : CObject
{
    /// <summary>
    /// Holds one tuple per design piece: the piece, its source paths (allowance and notch), and the
    /// derived paths built from them.
    /// </summary>
    internal sealed class DesignPieceTable
    {
        public CDesign Design;

        /// <summary>
        /// Indexed like Design.pieces, so the array must be allocated to at least that length
        /// before RebuildPiece is called.
        /// </summary>
        public (CPiece, List<CPath>, List<CPath>)[] Pieces2;

        /// <summary>
        /// Item1 is always refreshed. On the early returns below, Item2 and Item3 keep whatever
        /// they held before.
        /// </summary>
        internal void RebuildPiece(int index)
        {
            CPiece cPiece = Design.pieces[index];
            Pieces2[index].Item1 = cPiece;
            if (!cPiece.Closed)
            {
                return;
            }

            CPath obj = cPiece.AllowancePath;
            CPath obj2;
            if (obj == null || (obj2 = cPiece.NotchPath) == null)
            {
                return;
            }

            // Only a notch path that sits on a Notch layer is converted.
            if (obj2.Layer.Type != CLayerType.Notch)
            {
                return;
            }

            // The finally block turns the flag back off even when the rebuild throws.
            CPath.UseParallel = true;
            try
            {
                // The allowance is cloned so that closing it below does not change the piece's own
                // path.
                CPath cPath = obj.Clone(false);
                {
                    IEnumerator<CSegment> enumerator = (cPath as IEnumerable<CSegment>).GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            CSegment item = enumerator.Current;
                            if (!item.IsLine)
                            {
                                // Curved allowances are rejected. The catch below turns this into
                                // null Item2 and Item3 for the piece.
                                throw new NotSupportedException();
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            enumerator.Dispose();
                        }
                    }
                }
                // Closes the clone with a straight segment only when the gap is more than 1e-9. A
                // path that already ends at its start gets no zero-length segment.
                if (cPath.End.Value.DistanceTo(cPath.Start.Value) > 1E-09)
                {
                    cPath.Add(new CSegment([new CVertex(cPath.End.Value), new CVertex(cPath.Start.Value)]));
                }

                // A null result drops the clone's AllowancePath and leaves Item3 with only the
                // closed clone.
                CPath cPath2 = CPath.GetNotchConversionPath(cPath, cPiece);
                if (cPath2 == null)
                {
                    cPath.AllowancePath = null;
                }

                (CPiece, List<CPath>, List<CPath>)[] array = Pieces2;
                int num = index;
                // SetCount fills the list to two slots so the span can assign them directly: the
                // allowance first, then the notch path.
                List<CPath> list = new List<CPath>(2);
                CollectionsMarshal.SetCount(list, 2);
                Span<CPath> span = CollectionsMarshal.AsSpan(list);
                span[0] = obj;
                span[1] = obj2;
                array[num].Item2 = list;
                Pieces2[index].Item3 = new List<CPath>(1)
                {
                    cPath
                };
                if (cPath2 != null)
                {
                    Pieces2[index].Item3.Add(cPath2);
                }
            }
            catch
            {
                // Any failure during conversion clears both path lists, so callers see null rather
                // than a partial result.
                Pieces2[index].Item2 = null;
                Pieces2[index].Item3 = null;
            }
            finally
            {
                CPath.UseParallel = false;
            }
        }
    }

    internal sealed class PieceDrawer
    {
        public CPainter Painter;

        public SKCanvas Canvas;

        public PieceDrawer()
        {
        }

        /// <summary>
        /// Painter and Canvas must be assigned first. The piece is painted with a null fourth
        /// argument and false.
        /// </summary>
        internal void DrawPiece(CPiece piece)
        {
            CDesign.PaintPiece(Painter, Canvas, piece, null, false);
        }
    }

    /// <summary>
    /// Auto layout lets the runtime reorder these fields. None of these structs is meant for
    /// interop.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct DetachedEndpointState
    {
        public double Weight;

        public HashSet<CObject> Objects;
    }

    internal sealed class StuckPointContext
    {
        public double Tolerance;

        public StuckPointContext()
        {
        }
    }

    internal sealed class SelfIntersectionFilter
    {
        public Vector2d Start;

        public Vector2d End;

        public StuckPointContext Limits;

        public SelfIntersectionFilter()
        {
        }

        /// <summary>
        /// Rejects hits within Tolerance of either endpoint, including exactly at Tolerance. With
        /// Tolerance 0.01, a hit 0.005 from Start returns false, and one 0.02 from both ends
        /// returns true.
        /// </summary>
        internal bool Accepts(SelfIntersectionHit hit)
        {
            Vector2d vector = hit.Position - Start;
            if (!(vector.Length > Limits.Tolerance))
            {
                return false;
            }

            vector = hit.Position - End;
            return vector.Length > Limits.Tolerance;
        }
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct CurveFitState
    {
        public int[] Indices;

        public int Count;

        public double[] Lengths;

        public double[] Offsets;

        public List<CurveCandidateRun> CurveRuns;

        public CPath Path;

        public List<CEdge> Edges;

        public Dictionary<CEdge, CSection> EdgeSections;
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct RingState
    {
        public int Cursor;

        public List<CEdge> LineEdges;

        public int Total;

        public bool[] Visited;

        public List<StraightCandidateRun> StraightRuns;

        public CPath SourcePath;

        public Dictionary<CEdge, CSection> SectionMap;
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct SampleState
    {
        public double[] Values;

        public int Start;

        public bool Closed;

        public int[] Ranks;

        public int Rank;

        public int Limit;
    }

    /// <summary>
    /// Yields 31 evenly spaced points on each edge of the polygon in Points, including the edge
    /// from the last point back to the first. The end of one edge repeats as the start of the next,
    /// so three points give 93 values. An empty list yields nothing.
    /// </summary>
    internal sealed class PointIterator : IEnumerable<Vector2d>, IEnumerable, IEnumerator<Vector2d>, IEnumerator, IDisposable
    {
        /// <summary>
        /// 0 means not started, 1 means suspended after a yield, and -1 means running. Any other
        /// value, such as -2 after Dispose, ends MoveNext.
        /// </summary>
        private int state;

        private Vector2d current;

        private int initialThreadId;

        private IReadOnlyList<Vector2d> pointList;

        public IReadOnlyList<Vector2d> Points;

        private int segmentIndex;

        private Vector2d segmentStart;

        private Vector2d segmentEnd;

        private int stepIndex;

        [DebuggerHidden]
        public PointIterator(int state)
        {
            this.state = state;
            initialThreadId = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            // On the first call, iteration starts at edge 0, step 0.
            if (state == 0)
            {
                state = -1;
                segmentIndex = 0;
                stepIndex = 0;
            }
            else if (state == 1)
            {
                state = -1;
                stepIndex++;
            }
            else
            {
                return false;
            }

            // Step 0 loads an edge's endpoints. The modulo wraps the last edge back to point 0.
            while (segmentIndex < pointList.Count)
            {
                if (stepIndex == 0)
                {
                    segmentStart = pointList[segmentIndex];
                    segmentEnd = pointList[(segmentIndex + 1) % pointList.Count];
                }

                if (stepIndex <= 30)
                {
                    // Step 15 gives a ratio of 0.5, the edge's midpoint. Step 30 lands exactly on
                    // segmentEnd before moving on to the next edge.
                    double ratio = stepIndex / 30.0;
                    current = segmentStart + (segmentEnd - segmentStart) * ratio;
                    state = 1;
                    return true;
                }

                segmentIndex++;
                stepIndex = 0;
            }

            return false;
        }

        Vector2d IEnumerator<Vector2d>.Current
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
        IEnumerator<Vector2d> IEnumerable<Vector2d>.GetEnumerator()
        {
            PointIterator obj;
            // The instance hands out itself only when its state is -2 and the request comes from
            // its creating thread. Otherwise, a fresh enumerator is made so that separate loops do
            // not share a cursor.
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                obj = this;
            }
            else
            {
                obj = new PointIterator(0);
            }

            // Points is read here, so changes to the field after GetEnumerator do not affect that
            // enumeration.
            obj.pointList = Points;
            return obj;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Vector2d>)this).GetEnumerator();
        }
    }
}
