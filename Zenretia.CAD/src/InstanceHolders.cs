using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenretia;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using static Zenretia.CAD.Models.CPath;

// Each class stands for one call on its arguments, worked out from the arguments, the use of the
// result and the code around the call. Where one class is called under two names, both forward
// to the same call.

internal static class InstanceHolder0802 { public static Vector2d tbc(Vector2d point, Vector2d lineStart, Vector2d lineEnd) => point.Mirror(lineStart, lineEnd); }
internal static class InstanceHolder0912 { public static void tby(ref DefaultInterpolatedStringHandler handler, string text) => handler.AppendFormatted(text); }
internal static class InstanceHolder060 { public static bool rhi(string a, string b) => string.Equals(a, b); }
internal static class InstanceHolder11 { public static List<CSection> nsw(CPath path) => path.Sections; }
internal static class InstanceHolder12 { public static CSection nsy(List<CSection> sections, int index) => sections[index]; }
internal static class InstanceHolder13 { public static int nta(List<CEdge> edges) => edges.Count; }
internal static class InstanceHolder14
{
    public static CEdge ntc(List<CEdge> edges, int index) => edges[index];
}
internal static class InstanceHolder136
{
    public static double GetLength(CEdge edge) => edge.Length;
    public static double ocn(CEdge edge) => edge.Length;
}
internal static class InstanceHolder1503 { public static void tgm<T>(ICollection<T> list, T item) => list.Add(item); }
internal static class InstanceHolder154 { public static Vector2d? StartPoint(CEdge edge) => edge.Start; }
internal static class InstanceHolder155 { public static Vector2d? EndPoint(CEdge edge) => edge.End; }
internal static class InstanceHolder156 { public static double LengthSquared(ref Vector2d v) => v.LengthSquared(); }
internal static class InstanceHolder157
{
    public static double Dot(Vector2d a, Vector2d b) => Vector2d.Dot(a, b);
    public static double oed(Vector2d a, Vector2d b) => Vector2d.Dot(a, b);
}
internal static class InstanceHolder158 { public static double Clamp(double value, double min, double max) => Math.Clamp(value, min, max); }
internal static class InstanceHolder161 { public static bool FindClosest(CBezier curve, double ua, double ub, Vector2d point, double maxDistance, ref double u, ref Vector2d nearest) => curve.TryGetNearest(ua, ub, point, maxDistance, out u, out nearest); }
internal static class InstanceHolder178
{
    public static CSegment? Segment(CEdge edge) => edge.Segment;
    public static CSegment? oft(CEdge edge) => edge.Segment;
}
internal static class InstanceHolder179 { public static List<(CSegment, List<CBezier>, bool, bool)> Create() => new(); }
internal static class InstanceHolder182 { public static int EdgeIndex(ref CurveSegment segment) => segment.Index; }
internal static class InstanceHolder183 { public static void FlushSegment(CPath path, bool isSplitReady, ref PathBuildState state) => path.BuildSegments(isSplitReady, ref state); }
internal static class InstanceHolder184 { public static double StartParameter(ref CurveSegment segment) => segment.StartParam; }
internal static class InstanceHolder185 { public static Vector2d StartPoint(ref CurveSegment segment) => segment.StartPoint; }
internal static class InstanceHolder186 { public static double StartDistance(ref CurveSegment segment) => segment.StartWidth; }
internal static class InstanceHolder188 { public static double EndParameter(ref CurveSegment segment) => segment.EndParam; }
internal static class InstanceHolder189 { public static Vector2d EndPoint(ref CurveSegment segment) => segment.EndPoint; }
internal static class InstanceHolder190 { public static double EndDistance(ref CurveSegment segment) => segment.EndWidth; }
internal static class InstanceHolder191 { public static bool EndsPath(ref CurveSegment segment) => segment.IsReversed; }
internal static class InstanceHolder192 { public static void Add(List<CBezier> list, CBezier item) => list.Add(item); }
internal static class InstanceHolder193 { public static void EmitPath(CPath path, ref PathBuildState state) => path.FlushSegments(ref state); }
internal static class InstanceHolder196
{
    public static Vector2d Position(CVertex vertex) => vertex.Position;
    /// <summary>The seam width after the vertex, where a section starts.</summary>
    public static double ohd(CVertex vertex) => vertex.NextDistance;
}
internal static class InstanceHolder197
{
    public static Vector2d Position(CVertex vertex) => vertex.Position;
    /// <summary>The seam width before the vertex, where a section ends.</summary>
    public static double ohf(CVertex vertex) => vertex.PrevDistance;
}
internal static class InstanceHolder198 { public static void SetPosition(CVertex vertex, Vector2d position) => vertex.Position = position; }
internal static class InstanceHolder201
{
    public static void Refresh(CSegment segment) => segment.EnsureGeometry();
    public static void Check(CSegment segment) => segment.EnsureGeometry();
}
internal static class InstanceHolder2012 { public static IEnumerable<Vector2d> rse(CPath path, int count) => path.SamplePoints(count); }
internal static class InstanceHolder2022 { public static Vector2d[] rsg(CSection section, int count) => section.GetDividePoints(count).ToArray(); }
internal static class InstanceHolder203
{
    public static double Min(double a, double b) => Math.Min(a, b);
    public static double ohr(double a, double b) => Math.Min(a, b);
}
internal static class InstanceHolder204 { public static CBezier[] Split(CBezier curve, double u) => curve.Split(u); }
internal static class InstanceHolder2042 { public static Vector2d[] rsk(CCircle circle, int count) => circle.GetFlattenPoints(count).ToArray(); }
internal static class InstanceHolder2052 { public static Vector2d[] rsm(Arc arc, int count) => arc.GetFlattenPoints(count).ToArray(); }
internal static class InstanceHolder207 { public static void Insert(EdgeCollection edges, int index, CEdge edge) => edges.Insert(index, edge); }
internal static class InstanceHolder209
{
    public static bool IsNaN(double value) => double.IsNaN(value);
    public static bool oid(double value) => double.IsNaN(value);
}
internal static class InstanceHolder210
{
    public static double Max(double a, double b) => Math.Max(a, b);
    public static double oif(double a, double b) => Math.Max(a, b);
}
internal static class InstanceHolder227 { public static CVertex? ojn(CPath path, Vector2d position, double tolerance) => path.GetVertex(position, tolerance); }
internal static class InstanceHolder2332 { public static IReadOnlyList<Vector2d> ruq(CBitmap bitmap) => bitmap.BoundsPoints; }
internal static class InstanceHolder259 { public static bool olz(List<Vector2d> polygon, Vector2d point) => Geom2D.IsPointInPolygon(point, polygon.ToArray()); }
internal static class InstanceHolder2662 { public static bool rxe<T>(IEnumerable<T> items, T item) => items.Contains(item); }
internal static class InstanceHolder27 { public static List<CBezier> Create() => new(); }
internal static class InstanceHolder285 { public static double onz(double value) => Math.Sqrt(value); }
internal static class InstanceHolder2903 { public static void trh(CEntity entity, CLayer layer) => entity.Layer = layer; }
internal static class InstanceHolder293 { public static void oop(CVertex vertex, double width) => vertex.PrevDistance = width; }
internal static class InstanceHolder294 { public static void oor(CVertex vertex, double width) => vertex.NextDistance = width; }
internal static class InstanceHolder3023 { public static SkiaSharp.SKBitmap tsg(CBitmap bitmap) => bitmap.Bitmap; }
internal static class InstanceHolder3033 { public static void tsi(CBitmap bitmap, SkiaSharp.SKBitmap image) => bitmap.Bitmap = image; }
internal static class InstanceHolder315 { public static void oqh(CVertex vertex, CCornerType type) => vertex.CornerType = type; }
internal static class InstanceHolder317 { public static void oql(CVertex vertex, bool value) => vertex.CornerReference = value; }
internal static class InstanceHolder350 { public static List<int> Create() => new(); }
internal static class InstanceHolder3510 { public static TKey uqg<TKey, T>(IGrouping<TKey, T> group) => group.Key; }
internal static class InstanceHolder360 { public static void Add(List<int> bucket, int item) => bucket.Add(item); }
internal static class InstanceHolder362 { public static bool otx(ref bool? value) => value.HasValue; }
internal static class InstanceHolder38 { public static CPath nuy(CPath path, bool isPicking) => path.Clone(isPicking); }
internal static class InstanceHolder3802 { public static IEnumerable<CObject> sfz(CEntity entity) => entity.Objects; }
internal static class InstanceHolder39 { public static List<CPath> EmptyPath() => new(); }
internal static class InstanceHolder390
{
    public static Vector2d owc(Vector2d v, double scale) => v * scale;
    public static Vector2d owc(Vector2d v, Vector2d scale) => new(v.X * scale.X, v.Y * scale.Y);
}
internal static class InstanceHolder400 { public static double oww(ref double? value) => value!.Value; }
internal static class InstanceHolder425 { public static int oyu(int a, int b) => Math.Max(a, b); }
internal static class InstanceHolder428 { public static PathPoint oza() => new(); }
internal static class InstanceHolder432 { public static int ozi(List<PathPoint> points) => points.Count; }
internal static class InstanceHolder433 { public static int ozk(List<List<PathPoint>> chains) => chains.Count; }
internal static class InstanceHolder435 { public static PathPoint ozo(List<PathPoint> points, int index) => points[index]; }
internal static class InstanceHolder448 { public static IFormatProvider pao() => CultureInfo.InvariantCulture; }
internal static class InstanceHolder455 { public static bool pbc(HitTester hitTester, Vector2d point, double distance) => hitTester.IsWithin(point, distance); }
internal static class InstanceHolder464 { public static double pbu(Func<double, double> distanceAt, double t) => distanceAt(t); }
internal static class InstanceHolder473 { public static bool pcm(int index, ref ChainLinkState state) => IsOutsideRange(index, ref state); }
internal static class InstanceHolder477 { public static double pcu(Vector2d point, ref DistanceState state) => DistanceToPoint(point, ref state); }
internal static class InstanceHolder490
{
    public static double Compute(double value) => Math.Ceiling(value);
    public static double pdu(double value) => Math.Ceiling(value);
}
internal static class InstanceHolder491 { public static bool pdw(HitTester hitTester, Vector2d point, double distance) => hitTester.IsWithin(point, distance); }
internal static class InstanceHolder501 { public static List<(List<PathPoint>, bool)> peq(int capacity) => new(capacity); }
internal static class InstanceHolder502 { public static List<(int, bool)> pes() => new(); }
internal static class InstanceHolder503 { public static Dictionary<(int, bool), (int, bool)> peu() => new(); }
internal static class InstanceHolder504 { public static PathPoint pew((int, bool) end, ref SegmentState state) => GetEdgeEndpoint(end, ref state); }
/// <summary>Two chain ends may be joined when the gap between them crosses no chain.</summary>
internal static class InstanceHolder505 { public static bool pey((int, bool) a, (int, bool) b, ref SegmentState state) => !IntersectsSegment(GetEdgeEndpoint(a, ref state).position, GetEdgeEndpoint(b, ref state).position, ref state); }
internal static class InstanceHolder506 { public static int pfa(List<(int, bool)> ends) => ends.Count; }
internal static class InstanceHolder507 { public static void pfc(List<(int, bool)> ends, int index) => ends.RemoveAt(index); }
internal static class InstanceHolder508 { public static List<(List<PathPoint>, bool)> pfe() => new(); }
internal static class InstanceHolder509 { public static List<PathPoint> pfg((int, bool) start, ref bool isClosed, ref SegmentState state) => TraceLoop(start, out isClosed, ref state); }
internal static class InstanceHolder510 { public static long pfi() => Stopwatch.GetTimestamp(); }
internal static class InstanceHolder543 { public static bool phw(ref (double, double, bool)? range) => range.HasValue; }
internal static class InstanceHolder547 { public static double pie(CSection section, Vector2d position, double maxDistance, ref Vector2d? point, ref Vector2d? tangent, ref Vector2d? normal, ref double? curvature, ref CEdge edge, bool isStart) => section.GetLength(position, maxDistance, out point, out tangent, out normal, out curvature, out edge, isStart); }
internal static class InstanceHolder548 { public static double pig(CSection section) => section.Length; }
internal static class InstanceHolder549 { public static double? pii(CPath path, CPath seamPath, (double, double, bool)?[] seamValues, double? seamValue) => path.ComputeSeamOffset(seamPath, seamValues, seamValue); }
internal static class InstanceHolder550 { public static void pik(CPath path, CPath seamPath) => path.TrimCorners(seamPath); }
internal static class InstanceHolder555 { public static double piu(List<double> values) => values.Average(); }
/// <summary>Corrects a width by the difference between the wanted and the measured value.</summary>
internal static class InstanceHolder556 { public static double piw(double current, double target, double measured) => current + (target - measured); }
internal static class InstanceHolder5572 { public static Vector2d stq(Vector2d v) => -v; }
internal static class InstanceHolder59 { public static void SetEndVertex(CEdge edge, CVertex vertex) => edge.NextVertex = vertex; }
internal static class InstanceHolder62 { public static bool nwu(CPath path) => path.IsCounterClockwise; }
internal static class InstanceHolder89 { public static List<CSegment> Create() => new(); }
internal static class InstanceHolder99 { public static void nzq(CVertex vertex, CVertex origin) => vertex.CopyPattern(origin); }

// The calls of the design's own operations (CDesign): candidate runs, piece keys, duplicate lines.
internal static partial class AbsoluteMath { public static double mqw(double value) => Math.Abs(value); }
internal static class InstanceHolder478 { public static int pcw(double value) => Math.Sign(value); }
internal static class Marker084 { public static CurveCandidateRun vmn(CPath path, List<CEdge> edges, Dictionary<CEdge, CSection> sections, int start, int count, double turn) => CDesign.CreateCandidateRun(path, edges, sections, start, count, turn); }
internal static class Marker085 { public static void vmp(List<CurveCandidateRun> runs, CurveCandidateRun run) => runs.Add(run); }
internal static class SegmentIsClosed { public static bool otv(CSegment segment) => segment.IsClosed; }
internal static class BoolChecks { public static bool nrm(ref bool? value) => value.GetValueOrDefault(); }
internal static partial class EdgeEndVertex { public static CVertex? lqw(CEdge edge) => edge.NextVertex; }
internal static class Marker086 { public static bool vmr(CVertex vertex) => CDesign.IsFreeVertex(vertex); }
internal static class MirrorTest { public static bool lji(CSegment? segment) => segment?.IsMirror == true; }
internal static class EdgeRunSlicer { public static List<CObject> uzu(List<CEdge> edges, Dictionary<CEdge, CSection> sections, int start, int count) => CDesign.CollectSectionObjects(edges, sections, start, count); }
internal static class Marker092 { public static void vnd(List<StraightCandidateRun> runs, StraightCandidateRun run) => runs.Add(run); }
internal static class Marker094 { public static void vnh(CEntity entity, CDesign? design) => entity.SetDesign(design); }
internal static class DesignPieces { public static CCollection<CPiece> uvs(CDesign design) => design.Pieces; }
internal static class Marker095 { public static bool vnj(CCollection<CPiece> pieces, CPiece piece) => pieces.Contains(piece); }
internal static class PieceEntityAccess { public static CPieceData lky(CPiece piece) => piece.PieceData; }
internal static class PieceIdReader { public static string lrw(CPieceData data) => data.Size; }
internal static class PieceNameReader { public static string lrs(CPieceData data) => data.PieceName; }
internal static class Marker005 { public static CStyleData vgl(CDesign design) => design.StyleData; }
internal static class Marker020 { public static string vhp(CStyleData style) => style.SampleSize; }
internal static class Marker042 { public static string vjh(string a, string b, string c, string d) => string.Concat(a, b, c, d); }
internal static class InstanceHolder5142 { public static void sqh(CPieceData data, string name) => data.PieceName = name; }
internal static class InstanceHolder5342 { public static void srv(CPieceData data, string size) => data.Size = size; }
internal static partial class BuilderSource { public static System.Text.StringBuilder mcm() => new(); }
internal static partial class StringAppender { public static System.Text.StringBuilder mco(System.Text.StringBuilder builder, string text) => builder.Append(text); }
internal static partial class CharAppender { public static System.Text.StringBuilder mcs(System.Text.StringBuilder builder, char c) => builder.Append(c); }
internal static partial class BuilderText { public static string mcu(System.Text.StringBuilder builder) => builder.ToString(); }
internal static class BoolReader { public static bool vbj(in CDesign.LineMatch match) => match.Reversed; }
internal static class FloatReader { public static double vbv(in CDesign.LineMatch match) => match.Weight; }
internal static class Marker097 { public static bool vnn(CDesign.LineMatch left, CDesign.LineMatch right) => left.Equals(right); }
internal static class Marker098 { public static bool vnp(in CDesign.LineMatch left, CDesign.LineMatch right) => left.Equals(right); }
internal static partial class HashSeedProvider { public static EqualityComparer<bool> qdf() => EqualityComparer<bool>.Default; }
internal static class DoubleHashSeed { public static EqualityComparer<double> qcl() => EqualityComparer<double>.Default; }
internal static partial class HashMixer { public static int qdh(EqualityComparer<bool> comparer, bool value) => comparer.GetHashCode(value); }
internal static class DoubleHasher { public static int qcn(EqualityComparer<double> comparer, double value) => comparer.GetHashCode(value); }
internal static partial class BoolEquality { public static bool qdj(EqualityComparer<bool> comparer, bool a, bool b) => comparer.Equals(a, b); }
internal static class DoubleEquality { public static bool qcv(EqualityComparer<double> comparer, double a, double b) => comparer.Equals(a, b); }
internal static class Marker099 { public static CDesign.DelegateCache vnr() => new(); }
internal static class Marker100 { public static bool vnt(CDesign.Candidate candidate) => candidate.IsClosed; }
internal static class Marker101 { public static double vnv(CDesign.Candidate candidate) => candidate.Offset; }
internal static class Marker102 { public static double vnx(CDesign.Candidate candidate) => candidate.Tolerance; }
internal static class Marker103 { public static int vnz(CDesign.Candidate candidate) => candidate.Count; }
internal static class ComponentCheck { public static bool lke(CEntity entity) => entity.IsStencil; }
internal static class BoundsCalculator2 { public static BoundsD lpw(CEntity entity) => entity.Bounds; }
internal static class EntityCast { public static CPiece? mms(CEntity entity) => entity.Piece; }
internal static class Marker104 { public static void vob(CPiece piece) => piece.SetDesign(null); }
internal static class PieceContents { public static CCollection<CEntity> lis(CPiece piece) => piece.Entities; }
internal static class EntityListCounter { public static int mxc(CCollection<CEntity> entities) => entities.Count; }
internal static class PieceSourceKey { public static string? plq(CPiece piece) => piece.GradedSource; }
internal static class Marker030 { public static bool vij(string? a, string? b) => string.Equals(a, b); }
internal static class Marker016 { public static bool vhh(char c) => char.IsDigit(c); }
internal static partial class PathPositionReader { public static IEnumerable<CPosition> nin(CEntity entity) => entity.Positions(); }
internal static class EndWidthReader { public static CLayer lki(CEntity entity) => entity.Layer; }
internal static class LayerTypeResolver { public static CLayerType lkk(CLayer layer) => layer.Type; }
internal static class EdgeKeyOf { public static int mmy(CPath path) => path.Index; }
internal static class InterpolatedBuild { public static string ngv(ref DefaultInterpolatedStringHandler handler) => handler.ToStringAndClear(); }
internal static class InterpolatedAppendLiteral { public static void ngr(ref DefaultInterpolatedStringHandler handler, string text) => handler.AppendLiteral(text); }
internal static class StringComparer { public static bool kwj(string? a, string? b) => string.Equals(a, b); }
internal static class Marker049 { public static bool vjv(CPath other, CPath path) => CDesign.ArePathsCoincident(other, path); }
internal static class SkiaHelper
{
    public static Zenretia.CAD.Painting.CPainter CreateContext() => new();
    public static SkiaSharp.SKAutoCanvasRestore RestoreSave(SkiaSharp.SKCanvas canvas, SkiaSharp.SKMatrix matrix)
    {
        var restore = new SkiaSharp.SKAutoCanvasRestore(canvas, true);
        canvas.Concat(in matrix);
        return restore;
    }
}
internal static class RenderUtil { public static void RenderEntities(Zenretia.CAD.Painting.CPainter painter, SkiaSharp.SKCanvas canvas, CEntity[] entities) => painter.DrawStrokeEntities(canvas, entities, null); }
internal static class ParameterSource
{
    /// <summary>
    /// The turn at the neighbouring joint <paramref name="direction"/> steps away: none (-1) past the
    /// end of an open path, nothing (0) where that joint is of the excluded rank.
    /// </summary>
    public static double uzm(int direction, ref CDesign.SampleState state)
    {
        int count = state.Values.Length, index = state.Start + direction * state.Limit;
        if (index < 0 || index >= count)
        {
            if (!state.Closed || count == 0)
                return -1;
            index = (index % count + count) % count;
        }
        return state.Ranks[index] == state.Rank ? 0 : Math.Abs(state.Values[index]);
    }
}
internal static partial class IntClamp { public static int poy(int value, int min, int max) => Math.Clamp(value, min, max); }
internal static class RingIndexBuilder { public static RingRegionIndex vae(List<Vector2d> ring, double tolerance) => new(ring, tolerance); }
internal static class RingRegionLookup { public static RingRegion uwu(RingRegionIndex region, Vector2d point) => region.Locate(point); }
internal static class OutsideLeftKeys { public static HashSet<CObject> vag(OutsideElementResult result) => result.PartiallyOutside; }
internal static class OutsideRightKeys { public static HashSet<CObject> vai(OutsideElementResult result) => result.FullyOutside; }
internal static class SymbolEntityList { public static IEnumerable<CEntity> low(CSymbol symbol) => symbol.Entities; }
internal static class ListAppender2 { public static void laz(List<Vector2d> points, IEnumerable<Vector2d> items) => points.AddRange(items); }
internal static class ObjectPointReader { public static IEnumerable<Vector2d> uwg(CObject drawing) => CDesign.SampleObjectPoints(drawing); }
internal static class TextPointSampler { public static IReadOnlyList<Vector2d> vak(CText text) => text.GetBounds().Corners(); }
internal static class SymbolPointSampler { public static IReadOnlyList<Vector2d> vam(CSymbol symbol) => symbol.GetBounds().Corners(); }
internal static class PointIteratorFactory { public static CDesign.PointIterator vav(int state) => new(state); }
internal static class CandidateFactory { public static List<CDesign.Candidate> vax(List<CEntity> entities, double tolerance) => CDesign.BuildContourParts(entities, tolerance); }
internal static class LineMatcher { public static CDesign.LineMatch vbh(CDesign.Candidate candidate, IEnumerable<CDesign.Candidate> others, double tolerance, bool requireAll) => CDesign.FindOverlap(candidate, others, tolerance, requireAll); }
internal static class LineResultKey { public static HashSet<CObject> vbl(DuplicateLineResult result) => result.FullDuplicates; }
internal static class LineResultValue { public static CObject vbn(CDesign.Candidate candidate) => candidate.Owner; }
internal static class LineResultFailure { public static HashSet<CObject> vbx(DuplicateLineResult result) => result.PartialOverlaps; }
internal static class GradingData { public static bool GetLockMode(CLayer layer) => layer.IsLocked; }

// The calls of the frames (CFrame, CBitmap): geometry, path building and the attributes a clone copies.
internal static class ahg { public static void mik(CBitmap bitmap) => bitmap.InvalidateGeometry(); }
internal static class yt { public static double lrm(Vector2d a, Vector2d b) => (b - a).Length; }
internal static class InstanceHolder4722 { public static CLayer snb(CLayerGroup group, CLayerType type) => group[type]; }
internal static class PathBuilderFactory { public static SkiaSharp.SKPathBuilder lto() => new(); }
internal static class PathMoveToWriter { public static void ltq(SkiaSharp.SKPathBuilder builder, SkiaSharp.SKPoint point) => builder.MoveTo(point); }
internal static class PathLineToWriter { public static void ltu(SkiaSharp.SKPathBuilder builder, SkiaSharp.SKPoint point) => builder.LineTo(point); }
internal static class SkPointConverter { public static SkiaSharp.SKPoint lmw(Vector2d v) => v.ToSKPoint(); }
internal static class ayz { public static void nru(SkiaSharp.SKPathBuilder builder) => builder.Close(); }
internal static class PathBuilderFinisher { public static SkiaSharp.SKPath lue(SkiaSharp.SKPathBuilder builder) => builder.Detach(); }
internal static class asy { public static BoundsD nfr(List<Vector2d> points) => points.GetBounds(); }
internal static class ConsoleMessage { public static double ToRadians(double degrees) => degrees.ToRadian(); }
internal static class amy { public static Vector2d mtu(Vector2d center, Vector2d v, double angle) => center.Rotate(v, angle); }
internal static class StartWidthWriter { public static void mri(CEntity entity, bool isVisible) => entity.IsVisible = isVisible; }
internal static class StartColorWriter { public static void mrk(CEntity entity, bool isLocked) => entity.IsLocked = isLocked; }
internal static class LayerWriter { public static void mro(CEntity entity, CLayer layer) => entity.Layer = layer; }
internal static class alu { public static CLayer mrm(CEntity entity) => entity.Layer; }
internal static class EndWidthWriter { public static void mrs(CEntity entity, int layerID) => entity.LayerID = layerID; }
internal static class ThicknessWriter { public static void mru(CEntity entity, double weight) => entity.LineWeight = weight; }
internal static class tj { public static double lgs(CEntity entity) => entity.LineWeight; }
internal static class LineTypeSetter { public static void mrw(CEntity entity, CLineType lineType) => entity.LineType = lineType; }
internal static class to { public static CLineType lhc(CEntity entity) => entity.LineType; }
internal static class ahj { public static void miq(CBitmap bitmap, Vector2d location) => bitmap.Location = location; }
internal static class ahk { public static void mis(CBitmap bitmap, double rotation) => bitmap.Rotation = rotation; }
internal static class ahl { public static void miu(CBitmap bitmap, bool isFlipped) => bitmap.IsFlipped = isFlipped; }
internal static class CircleRadiusWriter { public static void msc(CEntity entity, SkiaSharp.SKColor? color) => entity.Color = color; }
internal static class amb { public static SkiaSharp.SKColor? msa(CEntity entity) => entity.Color; }
internal static class CircleStartWriter { public static void msg(CEntity entity, CCommonType type) => entity.CommonType = type; }
internal static class amd { public static CCommonType mse(CEntity entity) => entity.CommonType; }
internal static class CircleEndWriter { public static void msk(CEntity entity, string name) => entity.LineTypeName = name; }
internal static class amf { public static string msi(CEntity entity) => entity.LineTypeName; }
internal static class CircleSweepWriter { public static void mso(CEntity entity, string name) => entity.LayerName = name; }
internal static class amh { public static string msm(CEntity entity) => entity.LayerName; }
internal static class CircleFlagWriter { public static void mss(CEntity entity, int colorNumber) => entity.ColorNumber = colorNumber; }
internal static class amj { public static int msq(CEntity entity) => entity.ColorNumber; }
internal static class CircleTagWriter { public static void msw(CEntity entity, string ext) => entity.Ext = ext; }
internal static class aml { public static string msu(CEntity entity) => entity.Ext; }
internal static class amn { public static string msy(CEntity entity) => entity.Handle; }
internal static class amp { public static long mtc(CEntity entity) => entity.LineNumber; }
internal static class amq { public static void mte(CEntity entity, long lineNumber) => entity.LineNumber = lineNumber; }
internal static class amw { public static Vector2d mtq(Vector2d v, Matrix3x2d m) => v.Transform(m); }
internal static class RadianSelector { public static double lre(Vector2d v) => v.Angle(); }
internal static class ane { public static void mue(CEntity entity, Vector2d v) => entity.Translate(v); }
internal static class pr { public static Vector2d kzh() => Vector2d.Zero; }
internal static class sj
{
    public static bool ler(Vector2d position, Vector2d start, Vector2d end, double maxDistance, out double t, out Vector2d? nearest, out Vector2d? tangent, out Vector2d? normal, out double? curvature) =>
        position.GetNearest(start, end, maxDistance, out t, out nearest, out tangent, out normal, out curvature);
}
internal static class AS
{
    public static bool GetNearest(Vector2d position, Vector2d start, Vector2d end, double maxDistance, out Vector2d? nearest, out Vector2d? tangent, out Vector2d? normal, out double? curvature) =>
        position.GetNearest(start, end, maxDistance, out _, out nearest, out tangent, out normal, out curvature);
}
internal static class aqn { public static BoundsD naw(CEntity entity) => entity.GetBounds(); }
internal static class yq { public static Vector2d lrg(ref BoundsD bounds) => bounds.Center(); }
internal static class cbu { public static void pxn(CEntity entity, Vector2d center, double angle) => entity.Rotate(center, angle); }

// Proxies that cadpath's PathHolders also declares under other members; when both are in the
// build, these members join its classes.
internal static partial class SmoothFlagSetter { public static void mta(CEntity entity, string handle) => entity.Handle = handle; }
internal static partial class alw { public static int mrq(CEntity entity) => entity.LayerID; }
internal static partial class AngleConverter { public static double lye(double radians) => radians.ToDegree(); }
internal static partial class VectorLength { public static double lbn(ref Vector2d v) => v.Length; }
internal static partial class DefaultContext { public static CLayerGroup luo() => CLayerGroup.Instance; }
internal static class CGRulesManager { public static List<CGRule> GetRules(CPosition position, CPosition prev, CPosition next, int sampleIndex) => position.GetRatioGRules(prev, next, sampleIndex); }
