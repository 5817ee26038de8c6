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

    internal static void ExtractRuns(
        int start,
        int n,
        bool isClosed,
        ref CurveFitState state)
    {
        if (!isClosed)
        {
            var leadingCount = IndexConstants.kmo(0);
            var trailingCount = IndexConstants.kmo(0);
            while (n > IndexConstants.kmo(0) &&
                   state.Indices[start % InstanceHolder425.oyu(IndexConstants.kmo(1), state.Count)] == IndexConstants.kmo(1))
            {
                start += IndexConstants.kmo(1);
                n -= IndexConstants.kmo(1);
                leadingCount += IndexConstants.kmo(1);
            }

            while (n > IndexConstants.kmo(0) &&
                   state.Indices[(start + n - IndexConstants.kmo(1)) % InstanceHolder425.oyu(IndexConstants.kmo(1), state.Count)] == IndexConstants.kmo(1))
            {
                n -= IndexConstants.kmo(1);
                trailingCount += IndexConstants.kmo(1);
            }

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

        var edgeCount = n + ((isClosed ? 1 : 0) == IndexConstants.kmo(0) ? 1 : 0);
        if (n <= IndexConstants.kmo(0) || edgeCount < IndexConstants.kmo(4))
        {
            return;
        }

        var totalLength = IndexConstants.kmr(0);
        var markedCount = IndexConstants.kmo(0);
        var changeCount = IndexConstants.kmo(0);
        var lastWidth = IndexConstants.kmo(0);
        for (var index = IndexConstants.kmo(0); index < n; index += IndexConstants.kmo(1))
        {
            var cell = (start + index) % InstanceHolder425.oyu(IndexConstants.kmo(1), state.Count);
            if (state.Indices[cell] == IndexConstants.kmo(2))
            {
                markedCount += IndexConstants.kmo(1);
            }

            var lineLength = state.Lengths[cell];
            totalLength += lineLength;
            if (AbsoluteMath.mqw(lineLength) < IndexConstants.kmr(7))
            {
                continue;
            }

            if (state.Offsets[cell] < IndexConstants.kmr(30))
            {
                continue;
            }

            var width = InstanceHolder478.pcw(lineLength);
            if (lastWidth != 0 && width != lastWidth)
            {
                changeCount += IndexConstants.kmo(1);
            }

            lastWidth = width;
        }

        if (markedCount < IndexConstants.kmo(2))
        {
            return;
        }

        if (changeCount > IndexConstants.kmo(1))
        {
            return;
        }

        Marker085.vmp(
            state.CurveRuns,
            Marker084.vmn(
                state.Path,
                state.Edges,
                state.EdgeSections,
                start % InstanceHolder13.nta(state.Edges),
                edgeCount,
                totalLength));
    }

    internal static bool IsBoundaryStart(
        int n,
        ref RingState state)
    {
        if (n >= state.Cursor)
        {
            return IndexConstants.kmo(0) != 0;
        }

        var edge = InstanceHolder14.ntc(state.LineEdges, n);
        var nextEdge = InstanceHolder14.ntc(state.LineEdges, (n + IndexConstants.kmo(1)) % state.Total);
        var segment = InstanceHolder178.oft(edge);
        bool? isClosed = segment == null
            ? null
            : SegmentIsClosed.otv(segment);
        if (!InstanceHolder362.otx(ref isClosed) ||
            !BoolChecks.nrm(ref isClosed))
        {
            return IndexConstants.kmo(0) != 0;
        }

        var nextSegment = InstanceHolder178.oft(nextEdge);
        isClosed = nextSegment == null
            ? null
            : SegmentIsClosed.otv(nextSegment);
        if (!InstanceHolder362.otx(ref isClosed) ||
            !BoolChecks.nrm(ref isClosed))
        {
            return IndexConstants.kmo(0) != 0;
        }

        if (state.Visited[n] ||
            state.Visited[(n + IndexConstants.kmo(1)) % state.Total])
        {
            return IndexConstants.kmo(0) != 0;
        }

        var vertex = EdgeEndVertex.lqw(edge);
        if (vertex == null ||
            Marker086.vmr(vertex))
        {
            return IndexConstants.kmo(0) != 0;
        }

        return MirrorTest.lji(InstanceHolder178.oft(edge)) == MirrorTest.lji(InstanceHolder178.oft(nextEdge));
    }

    internal static void AddCandidateRun(
        int start,
        int n,
        ref RingState state)
    {
        if (n < IndexConstants.kmo(2))
        {
            return;
        }

        var num = IndexConstants.kmr(0);
        for (var i = IndexConstants.kmo(0); i < n; i += IndexConstants.kmo(1))
        {
            num += InstanceHolder136.ocn(InstanceHolder14.ntc(
                state.LineEdges,
                (start + i) % state.Total));
        }

        if (num < IndexConstants.kmr(4))
        {
            return;
        }

        var runs = state.StraightRuns;
        var run = new StraightCandidateRun
        {
            Path = state.SourcePath,
            Sections = EdgeRunSlicer.uzu(state.LineEdges, state.SectionMap, start, n),
            FirstEdgeIndex = start,
            EdgeCount = n
        };
        Marker092.vnd(runs, run);
    }

    void AttachEntity(CEntity cadObject)
    {
        Marker094.vnh(cadObject, this);
    }

    bool IsPieceDetached(CPiece cadPiece)
    {
        return (Marker095.vnj(DesignPieces.uvs(this), cadPiece) ? 1 : 0) == IndexConstants.kmo(0);
    }

    bool IsPieceAttached(CPiece cadPiece)
    {
        return Marker095.vnj(DesignPieces.uvs(this), cadPiece);
    }

    void ReattachEntity(CEntity cadObject)
    {
        Marker094.vnh(cadObject, this);
    }

    bool IsPieceLinked(CPiece cadPiece)
    {
        return Marker095.vnj(DesignPieces.uvs(this), cadPiece);
    }

    bool IsPieceUnlinked(CPiece cadPiece)
    {
        return (Marker095.vnj(DesignPieces.uvs(this), cadPiece) ? 1 : 0) == IndexConstants.kmo(0);
    }

    bool MatchesPieceKey(CPiece cadPiece)
    {
        return InstanceHolder060.rhi(
            PieceIdReader.lrw(PieceEntityAccess.lky(cadPiece)),
            Marker020.vhp(Marker005.vgl(this)));
    }

    void SyncPieceKey(CPiece cadPiece)
    {
        InstanceHolder5142.sqh(
            PieceEntityAccess.lky(cadPiece),
            Marker042.vjh(
                PieceNameReader.lrs(PieceEntityAccess.lky(cadPiece)),
                ResourceStrings.knd("", 61319),
                PieceIdReader.lrw(PieceEntityAccess.lky(cadPiece)),
                ResourceStrings.knd("", 57413)));
        InstanceHolder5342.srv(PieceEntityAccess.lky(cadPiece), Marker020.vhp(Marker005.vgl(this)));
    }

    #endregion

    #region Shadow Types

    internal sealed class Candidate
    {
        private readonly CObject owner;

        private readonly CPath path;

        private readonly bool isClosed;

        private readonly double offset;

        private readonly double tolerance;

        private readonly int count;

        private readonly Zenretia.Geometrics.BoundsD bounds;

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

    internal readonly struct LineMatch : System.IEquatable<CDesign.LineMatch>
    {
        private readonly bool reversed;

        private readonly double weight;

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

        public override string ToString()
        {
            var sb = BuilderSource.mcm();
            StringAppender.mco(sb, ResourceStrings.knd("", 61022));
            StringAppender.mco(sb, ResourceStrings.knd("", 58483));
            if (TryAppendFields(sb))
            {
                CharAppender.mcs(sb, (char)IndexConstants.kmo(24));
            }

            CharAppender.mcs(sb, (char)IndexConstants.kmo(53));
            return BuilderText.mcu(sb);
        }

        private bool TryAppendFields(StringBuilder sb)
        {
            StringAppender.mco(sb, ResourceStrings.knd("", 59499));
            StringAppender.mco(sb, BoolReader.vbj(in this).ToString());
            StringAppender.mco(sb, ResourceStrings.knd("", 61121));
            StringAppender.mco(sb, FloatReader.vbv(in this).ToString());
            return IndexConstants.kmo(1) != 0;
        }

        public static bool operator !=(CDesign.LineMatch left, CDesign.LineMatch right)
        {
            return (Marker097.vnn(left, right) ? 1 : 0) == IndexConstants.kmo(0);
        }

        public static bool operator ==(CDesign.LineMatch left, CDesign.LineMatch right)
        {
            return Marker098.vnp(ref left, right);
        }

        public override int GetHashCode()
        {
            return HashMixer.qdh(HashSeedProvider.qdf(), reversed) * IndexConstants.kmo(54) +
                   DoubleHasher.qcn(DoubleHashSeed.qcl(), weight);
        }

        public override bool Equals(object obj)
        {
            if (obj is CDesign.LineMatch other)
            {
                return Marker098.vnp(in this, other);
            }

            return IndexConstants.kmo(0) != 0;
        }

        public bool Equals(CDesign.LineMatch other)
        {
            if (BoolEquality.qdj(HashSeedProvider.qdf(), reversed, other.reversed))
            {
                return DoubleEquality.qcv(DoubleHashSeed.qcl(), weight, other.weight);
            }

            return IndexConstants.kmo(0) != 0;
        }

        public void Deconstruct(out bool isReversed, out double matchWeight)
        {
            isReversed = BoolReader.vbj(in this);
            matchWeight = FloatReader.vbv(in this);
        }
    }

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

        public static readonly CDesign.DelegateCache Instance = Marker099.vnr();

        internal bool IsNonZero(int value)
        {
            return (uint)value > (uint)IndexConstants.kmo(0);
        }

        internal bool IsZero(int value)
        {
            return value == IndexConstants.kmo(0);
        }

        internal bool HasFlagClear(CDesign.Candidate candidate)
        {
            return (Marker100.vnt(candidate) ? 1 : 0) == IndexConstants.kmo(0);
        }

        internal bool HasFlagSet(CDesign.Candidate candidate)
        {
            return Marker100.vnt(candidate);
        }

        internal double ReadOffset(CDesign.Candidate candidate)
        {
            return Marker101.vnv(candidate);
        }

        internal double ReadTolerance(CDesign.Candidate candidate)
        {
            return Marker102.vnx(candidate);
        }

        internal int ReadCount(CDesign.Candidate candidate)
        {
            return Marker103.vnz(candidate);
        }

        internal Zenretia.Numerics.Vector2d TupleFirst(System.ValueTuple<Zenretia.Numerics.Vector2d, double> item)
        {
            return item.Item1;
        }

        internal bool IsComponentEntity(CEntity entity)
        {
            return ComponentCheck.lke(entity);
        }

        internal Zenretia.Geometrics.BoundsD EntityBounds(CEntity entity)
        {
            return BoundsCalculator2.lpw(entity);
        }

        internal bool HasPiece(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal CPiece PieceOfEntity(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal bool HasPieceCheck(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal CPiece PieceOfEntityCheck(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal void DisposePiece(CPiece piece)
        {
            Marker104.vob(piece);
        }

        internal bool HasPieceLink(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal void ClearEntityOwner(CEntity entity)
        {
            Marker094.vnh(entity, null);
        }

        internal bool HasPieceLookup(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal CPiece PieceLookup(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal CPiece PieceResolver(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal void ReleasePiece(CPiece piece)
        {
            Marker104.vob(piece);
        }

        internal bool IsPieceUnused(CPiece piece)
        {
            return EntityListCounter.mxc(PieceContents.lis(piece)) == IndexConstants.kmo(0);
        }

        internal bool HasOwnedPiece(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal void ResetEntityOwner(CEntity entity)
        {
            Marker094.vnh(entity, null);
        }

        internal bool HasPieceRecord(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal CPiece PieceRecord(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal bool HasPieceTag(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal CPiece PieceTag(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal bool HasPieceSlot(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal CPiece PieceSlot(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal void ReleasePieceSlot(CPiece piece)
        {
            Marker104.vob(piece);
        }

        internal bool IsPieceUnusedSlot(CPiece piece)
        {
            return EntityListCounter.mxc(PieceContents.lis(piece)) == IndexConstants.kmo(0);
        }

        internal CPiece PieceHandle(CEntity entity)
        {
            return EntityCast.mms(entity);
        }

        internal void ReleasePieceHandle(CPiece piece)
        {
            Marker104.vob(piece);
        }

        internal bool IsComponentPiece(CPiece piece)
        {
            return ComponentCheck.lke(piece);
        }

        internal bool IsPieceKeyMatch(CPiece piece)
        {
            return Marker030.vij(PieceSourceKey.plq(piece), PieceIdReader.lrw(PieceEntityAccess.lky(piece)));
        }

        internal bool IsClassifiedChar(char value)
        {
            return (Marker016.vhh(value) ? 1 : 0) == IndexConstants.kmo(0);
        }

        internal bool HasPieceEntry(CEntity entity)
        {
            return EntityCast.mms(entity) != null;
        }

        internal bool HasPositions(CEntity entity)
        {
            return (Enumerable.Any<CPosition>(PathPositionReader.nin(entity)) ? 1 : 0) == IndexConstants.kmo(0);
        }

        internal bool IsPathKindOne(CPath path)
        {
            return (int)LayerTypeResolver.lkk(EndWidthReader.lki(path)) == IndexConstants.kmo(1);
        }

        internal bool IsPathKindTwo(CPath path)
        {
            return (int)LayerTypeResolver.lkk(EndWidthReader.lki(path)) == IndexConstants.kmo(2);
        }

        internal bool IsPathKindFour(CPath path)
        {
            return (int)LayerTypeResolver.lkk(EndWidthReader.lki(path)) == IndexConstants.kmo(4);
        }

        internal bool IsVertexOutOfRange(CVertex vertex)
        {
            if (!(InstanceHolder197.ohf(vertex) > IndexConstants.kmr(9)))
            {
                return InstanceHolder196.ohd(vertex) > IndexConstants.kmr(9);
            }

            return IndexConstants.kmo(1) != 0;
        }

        internal int PathIndex(CPath path)
        {
            return EdgeKeyOf.mmy(path);
        }
    }

    internal sealed class GroupNonMemberFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsOutsideGroup(CEntity entity)
        {
            return (InstanceHolder2662.rxe(PieceContents.lis(InstanceHolder3510.uqg(Group)), entity) ? 1 : 0) == IndexConstants.kmo(0);
        }
    }

    internal sealed class GroupMemberFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsInGroup(CEntity entity)
        {
            return InstanceHolder2662.rxe(PieceContents.lis(InstanceHolder3510.uqg(Group)), entity);
        }
    }

    internal sealed class GroupMatchFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsGroupMember(CEntity entity)
        {
            return InstanceHolder2662.rxe(PieceContents.lis(InstanceHolder3510.uqg(Group)), entity);
        }
    }

    internal sealed class GroupRejectFilter
    {
        public System.Linq.IGrouping<CPiece, CEntity> Group;
        internal bool IsNotGroupMember(CEntity entity)
        {
            return (InstanceHolder2662.rxe(PieceContents.lis(InstanceHolder3510.uqg(Group)), entity) ? 1 : 0) == IndexConstants.kmo(0);
        }
    }

    internal sealed class PieceNameIndexMatcher
    {
        public string namePrefix;

        public int index;

        public PieceNameIndexMatcher()
        {
        }

        internal bool NameMatches(CPiece piece)
        {
            return global::StringComparer.kwj(PieceNameReader.lrs(PieceEntityAccess.lky(piece)), namePrefix);
        }

        internal bool NameIndexMatches(CPiece piece)
        {
            var desc = PieceNameReader.lrs(PieceEntityAccess.lky(piece));
            var handler = new DefaultInterpolatedStringHandler(IndexConstants.kmo(0), IndexConstants.kmo(2));
            InstanceHolder0912.tby(ref handler, namePrefix);
            handler.AppendFormatted<int>(index);

            return global::StringComparer.kwj(desc, InterpolatedBuild.ngv(ref handler));
        }
    }

    internal sealed class SamePieceMatcher
    {
        public CPiece target;

        public SamePieceMatcher()
        {
        }

        internal bool MatchesTarget(CPiece piece)
        {
            if (!global::StringComparer.kwj(
                    PieceNameReader.lrs(PieceEntityAccess.lky(piece)),
                    PieceNameReader.lrs(PieceEntityAccess.lky(target))))
            {
                return IndexConstants.kmo(0) != 0;
            }

            return global::StringComparer.kwj(
                PieceIdReader.lrw(PieceEntityAccess.lky(piece)),
                PieceIdReader.lrw(PieceEntityAccess.lky(target)));
        }
    }

    internal sealed class PieceNameSuffixMatcher
    {
        public string prefix;

        public int index;

        public PieceNameSuffixMatcher()
        {
        }

        internal bool NameSuffixMatches(CPiece piece)
        {
            var desc = PieceNameReader.lrs(PieceEntityAccess.lky(piece));
            var handler = new DefaultInterpolatedStringHandler(IndexConstants.kmo(1), IndexConstants.kmo(2));
            InstanceHolder0912.tby(ref handler, prefix);
            InterpolatedAppendLiteral.ngr(ref handler, ".");
            handler.AppendFormatted<int>(index);

            return global::StringComparer.kwj(desc, InterpolatedBuild.ngv(ref handler));
        }
    }

    internal sealed class PathPathMatcher
    {
        public CPath path;
        internal bool PathEquals(CPath other)
        {
            return Marker049.vjv(other, path);
        }
    }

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
