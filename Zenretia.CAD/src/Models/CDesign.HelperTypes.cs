/*
 * Helpers for CDesign that scan edge rings of paths for candidate curve and straight runs, plus
 * small predicates and record types for testing and relinking pieces and entities. ExtractRuns and
 * AddCandidateRun read a state struct passed by ref, walk a window of cells that wraps modulo the
 * ring size, and add a run to the state's list only when length, marker and direction tests pass.
 * IsBoundaryStart tests whether an edge pair may start such a window. The instance helpers link
 * entities to this design and compare pieces with its Pieces list and sample size. The nested
 * types are immutable records and predicate holders whose public fields must be set before their
 * tests run.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using Zenretia.Dxf;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using Zenretia.Common;

namespace Zenretia.CAD.Models;

public partial class CDesign : CObject
{
    #region Private Methods

    /// <summary>
    /// Tests the window of n cells starting at start and, if it qualifies, adds one curve run to
    /// state.CurveRuns. start and n are value parameters, so trimming them changes only this call;
    /// the state struct is passed by ref, and the only change to it is the Add to its run list.
    /// </summary>
    internal static void ExtractRuns(
        int start,
        int n,
        bool isClosed,
        ref CurveFitState state)
    {
        // Only open paths are trimmed, because on a closed ring the window wraps and has no real
        // ends.
        if (!isClosed)
        {
            // These counts record how many end cells were dropped, so that a single dropped cell
            // can be restored below.
            var leadingCount = IndexConstants.kmo(0);
            var trailingCount = IndexConstants.kmo(0);
            // Drops cells from the front while their Indices entry equals kmo(1). Math.Max keeps
            // the modulo divisor at least kmo(1) even when state.Count is smaller.
            while (n > IndexConstants.kmo(0) &&
                   state.Indices[start % Math.Max(IndexConstants.kmo(1), state.Count)] == IndexConstants.kmo(1))
            {
                start += IndexConstants.kmo(1);
                n -= IndexConstants.kmo(1);
                leadingCount += IndexConstants.kmo(1);
            }

            // Drops cells from the back with the same test. The last cell of the window is start +
            // n - kmo(1), taken modulo the same divisor.
            while (n > IndexConstants.kmo(0) &&
                   state.Indices[(start + n - IndexConstants.kmo(1)) % Math.Max(IndexConstants.kmo(1), state.Count)] == IndexConstants.kmo(1))
            {
                n -= IndexConstants.kmo(1);
                trailingCount += IndexConstants.kmo(1);
            }

            // When a window is still left and the count of dropped cells at an end equals kmo(1),
            // that end is widened again, so one such cell stays part of the run.
            if (n > IndexConstants.kmo(0))
            {
                if (leadingCount == IndexConstants.kmo(1))
                {
                    start -= IndexConstants.kmo(1);
                    n += IndexConstants.kmo(1);
                }

                if (trailingCount == IndexConstants.kmo(1))
                {
                    n += IndexConstants.kmo(1);
                }
            }
        }

        // The edge count is n plus one when the 0-or-1 form of isClosed equals kmo(0). A window
        // that is empty or under kmo(4) edges gives no run.
        var edgeCount = n + ((isClosed ? 1 : 0) == IndexConstants.kmo(0) ? 1 : 0);
        if (n <= IndexConstants.kmo(0) || edgeCount < IndexConstants.kmo(4))
        {
            return;
        }

        // One pass over the window sums the signed lengths, counts marked cells and counts changes
        // of sign among the lengths large enough to matter.
        var totalLength = IndexConstants.kmr(0);
        var markedCount = IndexConstants.kmo(0);
        var changeCount = IndexConstants.kmo(0);
        var lastWidth = IndexConstants.kmo(0);
        for (var index = IndexConstants.kmo(0); index < n; index += IndexConstants.kmo(1))
        {
            // The cell index wraps with the same guarded modulo as the trimming loops, so a window
            // may run past the end of the arrays.
            var cell = (start + index) % Math.Max(IndexConstants.kmo(1), state.Count);
            // A cell whose Indices entry equals kmo(2) counts toward the marked total that is
            // tested after the loop.
            if (state.Indices[cell] == IndexConstants.kmo(2))
            {
                markedCount += IndexConstants.kmo(1);
            }

            // The length is added to the total before the skip tests, so short or low-offset cells
            // still count toward the run length.
            var lineLength = state.Lengths[cell];
            totalLength += lineLength;
            // Cells shorter than kmr(7) in absolute value, or with an offset below kmr(30), take
            // no part in the sign-change count.
            if (Math.Abs(lineLength) < IndexConstants.kmr(7))
            {
                continue;
            }

            if (state.Offsets[cell] < IndexConstants.kmr(30))
            {
                continue;
            }

            // A sign change is counted only once an earlier cell has set lastWidth to a nonzero
            // sign. With signs +, +, -, + the count reaches two.
            var width = Math.Sign(lineLength);
            if (lastWidth != 0 && width != lastWidth)
            {
                changeCount += IndexConstants.kmo(1);
            }

            lastWidth = width;
        }

        // The window needs at least kmo(2) marked cells and at most kmo(1) sign changes. With the
        // two changes above it is rejected.
        if (markedCount < IndexConstants.kmo(2))
        {
            return;
        }

        if (changeCount > IndexConstants.kmo(1))
        {
            return;
        }

        // The start index is reduced modulo state.Edges.Count, not state.Count, so Edges must not
        // be empty here or the modulo throws.
        state.CurveRuns.Add(CDesign.CreateCandidateRun(state.Path, state.Edges, state.EdgeSections, start % state.Edges.Count, edgeCount, totalLength));
    }

    /// <summary>
    /// Tests whether edge n and the edge after it, wrapping by state.Total, may begin a boundary
    /// run. Every early exit returns the same kmo(0)-based result, and only a pair that passes
    /// every test reaches the mirror comparison.
    /// </summary>
    internal static bool IsBoundaryStart(
        int n,
        ref RingState state)
    {
        // Edges at or past state.Cursor are never considered.
        if (n >= state.Cursor)
        {
            return IndexConstants.kmo(0) != 0;
        }

        var edge = state.LineEdges[n];
        var nextEdge = state.LineEdges[(n + IndexConstants.kmo(1)) % state.Total];
        var segment = edge.Segment;
        // A null segment gives a null flag, so an edge with no segment fails the same test as an
        // open segment.
        bool? isClosed = segment == null
            ? null
            : segment.IsClosed;
        if (!isClosed.HasValue ||
            !isClosed.GetValueOrDefault())
        {
            return IndexConstants.kmo(0) != 0;
        }

        var nextSegment = nextEdge.Segment;
        isClosed = nextSegment == null
            ? null
            : nextSegment.IsClosed;
        if (!isClosed.HasValue ||
            !isClosed.GetValueOrDefault())
        {
            return IndexConstants.kmo(0) != 0;
        }

        // Neither edge of the pair may be visited already, so an edge is not used by two runs.
        if (state.Visited[n] ||
            state.Visited[(n + IndexConstants.kmo(1)) % state.Total])
        {
            return IndexConstants.kmo(0) != 0;
        }

        // The vertex shared by the two edges must exist and must not be free by IsFreeVertex.
        var vertex = edge.NextVertex;
        if (vertex == null ||
            CDesign.IsFreeVertex(vertex))
        {
            return IndexConstants.kmo(0) != 0;
        }

        // Parsed as (first is mirror) == (second is mirror), with a null segment counting as not
        // mirrored. The result is true when both or neither segment is a mirror.
        return edge.Segment?.IsMirror == true == (nextEdge.Segment?.IsMirror == true);
    }

    /// <summary>
    /// Adds a straight candidate run of n edges from start to state.StraightRuns when the window is
    /// long enough. Edge indices wrap modulo state.Total, so state.Total must not be zero.
    /// </summary>
    internal static void AddCandidateRun(
        int start,
        int n,
        ref RingState state)
    {
        // A window shorter than kmo(2) edges is never a run.
        if (n < IndexConstants.kmo(2))
        {
            return;
        }

        // Sums the edge lengths across the window, wrapping past the last edge. A total under
        // kmr(4) gives no run.
        var num = IndexConstants.kmr(0);
        for (var i = IndexConstants.kmo(0); i < n; i += IndexConstants.kmo(1))
        {
            num += state.LineEdges[(start + i) % state.Total].Length;
        }

        if (num < IndexConstants.kmr(4))
        {
            return;
        }

        var runs = state.StraightRuns;
        // The run keeps the unwrapped start index and the count. Sections are gathered by
        // CollectSectionObjects over the same window through state.SectionMap.
        var run = new StraightCandidateRun
        {
            Path = state.SourcePath,
            Sections = CDesign.CollectSectionObjects(state.LineEdges, state.SectionMap, start, n),
            FirstEdgeIndex = start,
            EdgeCount = n
        };
        runs.Add(run);
    }

    /// <summary>
    /// Links the entity to this design through SetDesign. ReattachEntity below does the same.
    /// </summary>
    void AttachEntity(CEntity cadObject)
    {
        cadObject.SetDesign(this);
    }

    /// <summary>
    /// True when the 0-or-1 form of Pieces.Contains equals kmo(0). IsPieceUnlinked uses the same
    /// test, and IsPieceAttached and IsPieceLinked return Contains directly.
    /// </summary>
    bool IsPieceDetached(CPiece cadPiece)
    {
        return (this.Pieces.Contains(cadPiece) ? 1 : 0) == IndexConstants.kmo(0);
    }

    bool IsPieceAttached(CPiece cadPiece)
    {
        return this.Pieces.Contains(cadPiece);
    }

    void ReattachEntity(CEntity cadObject)
    {
        cadObject.SetDesign(this);
    }

    bool IsPieceLinked(CPiece cadPiece)
    {
        return this.Pieces.Contains(cadPiece);
    }

    bool IsPieceUnlinked(CPiece cadPiece)
    {
        return (this.Pieces.Contains(cadPiece) ? 1 : 0) == IndexConstants.kmo(0);
    }

    /// <summary>
    /// Ordinal, null-tolerant comparison of the piece's size with the design's sample size.
    /// </summary>
    bool MatchesPieceKey(CPiece cadPiece)
    {
        return string.Equals(cadPiece.PieceData.Size, this.StyleData.SampleSize);
    }

    /// <summary>
    /// Builds the new name from the old Size before Size is overwritten. Swapping these two lines
    /// would append the sample size to the name instead of the piece's former size.
    /// </summary>
    void SyncPieceKey(CPiece cadPiece)
    {
        cadPiece.PieceData.PieceName = string.Concat(cadPiece.PieceData.PieceName, ResourceStrings.knd("", 61319), cadPiece.PieceData.Size, ResourceStrings.knd("", 57413));
        cadPiece.PieceData.Size = this.StyleData.SampleSize;
    }

    #endregion

    #region Shadow Types

    /// <summary>
    /// Immutable record of a candidate path. Every property is required and init-only, so an object
    /// initializer must set all eight, and the values cannot change afterwards.
    /// </summary>
    internal sealed class Candidate
    {
        private readonly CObject owner;

        private readonly CPath path;

        private readonly bool isClosed;

        private readonly double offset;

        private readonly double tolerance;

        private readonly int count;

        private readonly Zenretia.Geometrics.BoundsD bounds;

        /// <summary>
        /// Each entry pairs a point with a double. DelegateCache.TupleFirst reads out only the
        /// point.
        /// </summary>
        private readonly System.Collections.Generic.List<System.ValueTuple<Zenretia.Numerics.Vector2d, double>> points;

        public required CObject Owner
        {
            get
            {
                return owner;
            }
            init
            {
                owner = value;
            }
        }

        public required CPath Path
        {
            get
            {
                return path;
            }
            init
            {
                path = value;
            }
        }

        public required bool IsClosed
        {
            get
            {
                return isClosed;
            }
            init
            {
                isClosed = value;
            }
        }

        public required double Offset
        {
            get
            {
                return offset;
            }
            init
            {
                offset = value;
            }
        }

        public required double Tolerance
        {
            get
            {
                return tolerance;
            }
            init
            {
                tolerance = value;
            }
        }

        public required int Count
        {
            get
            {
                return count;
            }
            init
            {
                count = value;
            }
        }

        /// <summary>
        /// Exposes the bounds field under the name Bounds2.
        /// </summary>
        public required Zenretia.Geometrics.BoundsD Bounds2
        {
            get
            {
                return bounds;
            }
            init
            {
                bounds = value;
            }
        }

        /// <summary>
        /// The list object is fixed at init, but its contents are not protected, so code holding
        /// the reference can still add or remove points.
        /// </summary>
        public required System.Collections.Generic.List<System.ValueTuple<Zenretia.Numerics.Vector2d, double>> Points
        {
            get
            {
                return points;
            }
            init
            {
                points = value;
            }
        }
    }

    /// <summary>
    /// Immutable value pairing a reversed flag with a weight. Equality, hashing, ToString and
    /// deconstruction all use these two fields.
    /// </summary>
    internal readonly struct LineMatch : System.IEquatable<CDesign.LineMatch>
    {
        private readonly bool reversed;

        private readonly double weight;

        /// <summary>
        /// The init accessors can also set these readonly fields, because init runs during
        /// construction, for example in a with expression.
        /// </summary>
        public LineMatch(bool isReversed, double matchWeight)
        {
            reversed = isReversed;
            weight = matchWeight;
        }

        public bool Reversed
        {
            get
            {
                return reversed;
            }
            init
            {
                reversed = value;
            }
        }

        public double Weight
        {
            get
            {
                return weight;
            }
            init
            {
                weight = value;
            }
        }

        /// <summary>
        /// Builds the text from two resource strings, the fields, and characters taken from kmo(24)
        /// and kmo(53). The first character is added only when TryAppendFields returns its
        /// kmo(1)-based result.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(ResourceStrings.knd("", 61022));
            sb.Append(ResourceStrings.knd("", 58483));
            if (TryAppendFields(sb))
            {
                sb.Append((char)IndexConstants.kmo(24));
            }

            sb.Append((char)IndexConstants.kmo(53));
            return sb.ToString();
        }

        /// <summary>
        /// Appends a label and value for each field, then returns the kmo(1)-based result that
        /// ToString tests.
        /// </summary>
        private bool TryAppendFields(StringBuilder sb)
        {
            sb.Append(ResourceStrings.knd("", 59499));
            sb.Append(this.Reversed.ToString());
            sb.Append(ResourceStrings.knd("", 61121));
            sb.Append(this.Weight.ToString());
            return IndexConstants.kmo(1) != 0;
        }

        public static bool operator !=(CDesign.LineMatch left, CDesign.LineMatch right)
        {
            return (left.Equals(right) ? 1 : 0) == IndexConstants.kmo(0);
        }

        public static bool operator ==(CDesign.LineMatch left, CDesign.LineMatch right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Combines the two field hashes with a kmo(54) multiplier. Values that are equal by Equals
        /// hash the same, since both use the default comparers.
        /// </summary>
        public override int GetHashCode()
        {
            return EqualityComparer<bool>.Default.GetHashCode(reversed) * IndexConstants.kmo(54) +
                   EqualityComparer<double>.Default.GetHashCode(weight);
        }

        public override bool Equals(object obj)
        {
            if (obj is CDesign.LineMatch other)
            {
                return this.Equals(other);
            }

            return IndexConstants.kmo(0) != 0;
        }

        /// <summary>
        /// Uses EqualityComparer&lt;double&gt;.Default, which follows double.Equals, so two NaN
        /// weights count as equal even though == on the doubles would say no.
        /// </summary>
        public bool Equals(CDesign.LineMatch other)
        {
            if (EqualityComparer<bool>.Default.Equals(reversed, other.reversed))
            {
                return EqualityComparer<double>.Default.Equals(weight, other.weight);
            }

            return IndexConstants.kmo(0) != 0;
        }

        /// <summary>
        /// Lets the struct be split as var (reversed, weight) = match.
        /// </summary>
        public void Deconstruct(out bool isReversed, out double matchWeight)
        {
            isReversed = this.Reversed;
            matchWeight = this.Weight;
        }
    }

    /// <summary>
    /// Static delegate slots whose types match the instance methods below. Instance is a single
    /// shared object whose methods can be bound to them. Many methods share bodies, such as the
    /// Piece null checks and the SetDesign(null) calls.
    /// </summary>
    [System.Serializable]
    internal sealed class DelegateCache
    {
        public static System.Func<int, bool> NonZeroTest;

        public static System.Predicate<int> ZeroTest;

        public static System.Func<CDesign.Candidate, bool> HasFlagClearTest;

        public static System.Func<CDesign.Candidate, bool> HasFlagSetTest;

        public static System.Func<CDesign.Candidate, double> ReadOffsetFunc;

        public static System.Func<CDesign.Candidate, double> ReadToleranceFunc;

        public static System.Func<CDesign.Candidate, int> ReadCountFunc;

        public static System.Func<System.ValueTuple<Zenretia.Numerics.Vector2d, double>, Zenretia.Numerics.Vector2d> TupleFirstFunc;

        public static System.Func<CEntity, bool> ComponentEntityTest;

        public static System.Func<CEntity, Zenretia.Geometrics.BoundsD> EntityBoundsFunc;

        public static System.Func<CEntity, bool> HasPieceTest;

        public static System.Func<CEntity, CPiece> PieceOfEntityFunc;

        public static System.Func<CEntity, bool> HasPieceCheckTest;

        public static System.Func<CEntity, CPiece> PieceOfEntityCheckFunc;

        public static System.Action<CPiece> DisposePieceAction;

        public static System.Func<CEntity, bool> HasPieceLinkTest;

        public static System.Action<CEntity> ClearEntityOwnerAction;

        public static System.Func<CEntity, bool> HasPieceLookupTest;

        public static System.Func<CEntity, CPiece> PieceLookupFunc;

        public static System.Func<CEntity, CPiece> PieceResolverFunc;

        public static System.Action<CPiece> ReleasePieceAction;

        public static System.Func<CPiece, bool> PieceUnusedTest;

        public static System.Func<CEntity, bool> HasOwnedPieceTest;

        public static System.Action<CEntity> ResetEntityOwnerAction;

        public static System.Func<CEntity, bool> HasPieceRecordTest;

        public static System.Func<CEntity, CPiece> PieceRecordFunc;

        public static System.Func<CEntity, bool> HasPieceTagTest;

        public static System.Func<CEntity, CPiece> PieceTagFunc;

        public static System.Func<CEntity, bool> HasPieceSlotTest;

        public static System.Func<CEntity, CPiece> PieceSlotFunc;

        public static System.Action<CPiece> ReleasePieceSlotAction;

        public static System.Func<CPiece, bool> UnusedSlotTest;

        public static System.Func<CEntity, CPiece> PieceHandleFunc;

        public static System.Action<CPiece> ReleasePieceHandleAction;

        public static System.Func<CPiece, bool> ComponentPieceTest;

        public static System.Func<CPiece, bool> PieceKeyMatchTest;

        public static System.Func<char, bool> ClassifiedCharTest;

        public static System.Func<CEntity, bool> HasPieceEntryTest;

        public static System.Func<CEntity, bool> HasPositionsTest;

        public static System.Func<CPath, bool> PathKindOneTest;

        public static System.Func<CPath, bool> PathKindTwoTest;

        public static System.Func<CPath, bool> PathKindFourTest;

        public static System.Func<CVertex, bool> VertexOutOfRangeTest;

        public static System.Func<CPath, int> PathIndexFunc;

        public static readonly CDesign.DelegateCache Instance = new DelegateCache();

        /// <summary>
        /// The uint casts make negative values very large, so a negative input compares greater
        /// than the cast of kmo(0).
        /// </summary>
        internal bool IsNonZero(int value)
        {
            return (uint)value > (uint)IndexConstants.kmo(0);
        }

        internal bool IsZero(int value)
        {
            return value == IndexConstants.kmo(0);
        }

        /// <summary>
        /// Compares the 0-or-1 form of IsClosed with kmo(0). HasFlagSet returns IsClosed itself.
        /// </summary>
        internal bool HasFlagClear(CDesign.Candidate candidate)
        {
            return (candidate.IsClosed ? 1 : 0) == IndexConstants.kmo(0);
        }

        internal bool HasFlagSet(CDesign.Candidate candidate)
        {
            return candidate.IsClosed;
        }

        internal double ReadOffset(CDesign.Candidate candidate)
        {
            return candidate.Offset;
        }

        internal double ReadTolerance(CDesign.Candidate candidate)
        {
            return candidate.Tolerance;
        }

        internal int ReadCount(CDesign.Candidate candidate)
        {
            return candidate.Count;
        }

        internal Zenretia.Numerics.Vector2d TupleFirst(System.ValueTuple<Zenretia.Numerics.Vector2d, double> item)
        {
            return item.Item1;
        }

        internal bool IsComponentEntity(CEntity entity)
        {
            return entity.IsStencil;
        }

        internal Zenretia.Geometrics.BoundsD EntityBounds(CEntity entity)
        {
            return entity.Bounds;
        }

        internal bool HasPiece(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal CPiece PieceOfEntity(CEntity entity)
        {
            return entity.Piece;
        }

        internal bool HasPieceCheck(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal CPiece PieceOfEntityCheck(CEntity entity)
        {
            return entity.Piece;
        }

        /// <summary>
        /// Unlinks the piece from its design by passing null to SetDesign. ReleasePiece,
        /// ReleasePieceSlot and ReleasePieceHandle do the same.
        /// </summary>
        internal void DisposePiece(CPiece piece)
        {
            piece.SetDesign(null);
        }

        internal bool HasPieceLink(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal void ClearEntityOwner(CEntity entity)
        {
            entity.SetDesign(null);
        }

        internal bool HasPieceLookup(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal CPiece PieceLookup(CEntity entity)
        {
            return entity.Piece;
        }

        internal CPiece PieceResolver(CEntity entity)
        {
            return entity.Piece;
        }

        internal void ReleasePiece(CPiece piece)
        {
            piece.SetDesign(null);
        }

        /// <summary>
        /// Compares the count of the piece's entities with kmo(0). IsPieceUnusedSlot repeats this
        /// test.
        /// </summary>
        internal bool IsPieceUnused(CPiece piece)
        {
            return piece.Entities.Count == IndexConstants.kmo(0);
        }

        internal bool HasOwnedPiece(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal void ResetEntityOwner(CEntity entity)
        {
            entity.SetDesign(null);
        }

        internal bool HasPieceRecord(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal CPiece PieceRecord(CEntity entity)
        {
            return entity.Piece;
        }

        internal bool HasPieceTag(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal CPiece PieceTag(CEntity entity)
        {
            return entity.Piece;
        }

        internal bool HasPieceSlot(CEntity entity)
        {
            return entity.Piece != null;
        }

        internal CPiece PieceSlot(CEntity entity)
        {
            return entity.Piece;
        }

        internal void ReleasePieceSlot(CPiece piece)
        {
            piece.SetDesign(null);
        }

        internal bool IsPieceUnusedSlot(CPiece piece)
        {
            return piece.Entities.Count == IndexConstants.kmo(0);
        }

        internal CPiece PieceHandle(CEntity entity)
        {
            return entity.Piece;
        }

        internal void ReleasePieceHandle(CPiece piece)
        {
            piece.SetDesign(null);
        }

        internal bool IsComponentPiece(CPiece piece)
        {
            return piece.IsStencil;
        }

        /// <summary>
        /// Ordinal, null-tolerant comparison of GradedSource with the piece's Size.
        /// </summary>
        internal bool IsPieceKeyMatch(CPiece piece)
        {
            return string.Equals(piece.GradedSource, piece.PieceData.Size);
        }

        /// <summary>
        /// Compares the 0-or-1 form of char.IsDigit with kmo(0).
        /// </summary>
        internal bool IsClassifiedChar(char value)
        {
            return (char.IsDigit(value) ? 1 : 0) == IndexConstants.kmo(0);
        }

        internal bool HasPieceEntry(CEntity entity)
        {
            return entity.Piece != null;
        }

        /// <summary>
        /// Compares whether Positions() yields anything, as 0 or 1, with kmo(0). Any stops at the
        /// first position found.
        /// </summary>
        internal bool HasPositions(CEntity entity)
        {
            return (Enumerable.Any<CPosition>(entity.Positions()) ? 1 : 0) == IndexConstants.kmo(0);
        }

        /// <summary>
        /// Casts the layer type to int and compares it with kmo(1). The next two tests use kmo(2)
        /// and kmo(4).
        /// </summary>
        internal bool IsPathKindOne(CPath path)
        {
            return (int)path.Layer.Type == IndexConstants.kmo(1);
        }

        internal bool IsPathKindTwo(CPath path)
        {
            return (int)path.Layer.Type == IndexConstants.kmo(2);
        }

        internal bool IsPathKindFour(CPath path)
        {
            return (int)path.Layer.Type == IndexConstants.kmo(4);
        }

        /// <summary>
        /// True when either distance exceeds kmr(9). The negated test lets a NaN PrevDistance fall
        /// through to the NextDistance check.
        /// </summary>
        internal bool IsVertexOutOfRange(CVertex vertex)
        {
            if (!(vertex.PrevDistance > IndexConstants.kmr(9)))
            {
                return vertex.NextDistance > IndexConstants.kmr(9);
            }

            return IndexConstants.kmo(1) != 0;
        }

        internal int PathIndex(CPath path)
        {
            return path.Index;
        }
    }

    /// <summary>
    /// Holds one group of entities keyed by piece. Group must be assigned before the test runs, or
    /// reading Group.Key throws. The next three filters follow the same pattern, two testing
    /// membership and two its absence.
    /// </summary>
    internal sealed class GroupNonMemberFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsOutsideGroup(CEntity entity)
        {
            // Compares Contains on the key piece's entities, as 0 or 1, with kmo(0). It checks the
            // piece's own list, not the elements of the grouping.
            return (Group.Key.Entities.Contains(entity) ? 1 : 0) == IndexConstants.kmo(0);
        }
    }

    internal sealed class GroupMemberFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsInGroup(CEntity entity)
        {
            return Group.Key.Entities.Contains(entity);
        }
    }

    internal sealed class GroupMatchFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsGroupMember(CEntity entity)
        {
            return Group.Key.Entities.Contains(entity);
        }
    }

    internal sealed class GroupRejectFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsNotGroupMember(CEntity entity)
        {
            return (Group.Key.Entities.Contains(entity) ? 1 : 0) == IndexConstants.kmo(0);
        }
    }

    /// <summary>
    /// namePrefix and index must be set before the tests run. NameMatches compares with namePrefix
    /// alone.
    /// </summary>
    internal sealed class PieceNameIndexMatcher
    {
        public string namePrefix;

        public int index;

        public PieceNameIndexMatcher()
        {
        }

        internal bool NameMatches(CPiece piece)
        {
            return string.Equals(piece.PieceData.PieceName, namePrefix);
        }

        /// <summary>
        /// Builds namePrefix followed directly by index, so prefix "Front" with index 2 matches
        /// only the name "Front2".
        /// </summary>
        internal bool NameIndexMatches(CPiece piece)
        {
            var desc = piece.PieceData.PieceName;
            var handler = new DefaultInterpolatedStringHandler(IndexConstants.kmo(0), IndexConstants.kmo(2));
            handler.AppendFormatted(namePrefix);
            handler.AppendFormatted<int>(index);

            return string.Equals(desc, handler.ToStringAndClear());
        }
    }

    /// <summary>
    /// A piece matches only when both its name and its size equal those of target, so target must
    /// be set first.
    /// </summary>
    internal sealed class SamePieceMatcher
    {
        public CPiece target;

        public SamePieceMatcher()
        {
        }

        internal bool MatchesTarget(CPiece piece)
        {
            // A differing name rejects the piece before size is checked.
            if (!string.Equals(piece.PieceData.PieceName, target.PieceData.PieceName))
            {
                return IndexConstants.kmo(0) != 0;
            }

            return string.Equals(piece.PieceData.Size, target.PieceData.Size);
        }
    }

    internal sealed class PieceNameSuffixMatcher
    {
        public string prefix;

        public int index;

        public PieceNameSuffixMatcher()
        {
        }

        /// <summary>
        /// Joins prefix, a dot and index, so prefix "Front" with index 2 matches only "Front.2".
        /// </summary>
        internal bool NameSuffixMatches(CPiece piece)
        {
            var desc = piece.PieceData.PieceName;
            var handler = new DefaultInterpolatedStringHandler(IndexConstants.kmo(1), IndexConstants.kmo(2));
            handler.AppendFormatted(prefix);
            handler.AppendLiteral(".");
            handler.AppendFormatted<int>(index);

            return string.Equals(desc, handler.ToStringAndClear());
        }
    }

    /// <summary>
    /// Coincidence is decided by ArePathsCoincident, with the candidate as the first argument and
    /// the stored path as the second.
    /// </summary>
    internal sealed class PathPathMatcher
    {
        public CPath path;
        internal bool PathEquals(CPath other)
        {
            return CDesign.ArePathsCoincident(other, path);
        }
    }

    /// <summary>
    /// Compares reference equality, as 0 or 1, with kmo(0). It is reference identity, not the
    /// geometric test above.
    /// </summary>
    internal sealed class PathIdentityFilter
    {
        public CPath path;
        internal bool IsSamePath(CPath other)
        {
            return ((object)other == (object)path ? 1 : 0) == IndexConstants.kmo(0);
        }
    }

    #endregion
}
