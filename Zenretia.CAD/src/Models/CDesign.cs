/*
 * Checks a design for drawing problems and loads designs from DXF files. Each Find method walks
 * the design's entities or pieces. It keeps only visible, unlocked items on accepted layer types
 * and hands them to a helper that fills a result object or list, which the method returns. The
 * layer filters compare CLayerType values by range, so they depend on the order in which that enum
 * declares its members. Load builds one piece per DXF block: it first turns lines into paths and
 * drills, then attaches notch lines to the block's boundary path.
 */
using System;
using System.Collections.Generic;
using Zenretia.Geometrics;
using Zenretia.Numerics;
namespace Zenretia.CAD.Models;

/// <summary>
/// Design model
/// </summary> 
public partial class CDesign : CObject
{
    #region SIZE

    private const double MarkSize = 5;
    private const double MaxSampleCount = 256;
    private const double MarkAngle = 45;
    /// <summary>
    /// MarkSize scaled by the cosine of MarkAngle; if ToRadian turns 45 degrees into π/4, this is 5
    /// × 0.7071 ≈ 3.54. Math.Cos is not a constant expression, so the value is computed at type
    /// initialisation and must stay static readonly rather than const.
    /// </summary>
    private static readonly double EndpointTolerance = MarkSize * Math.Cos(MarkAngle.ToRadian());
    private const double DoubleMarkSize = 10;
    /// <summary>
    /// Half of MarkSize through the same cosine, so it is always half of EndpointTolerance: 2.5 ×
    /// 0.7071 ≈ 1.77.
    /// </summary>
    private static readonly double SegmentTolerance = MarkSize / 2 * Math.Cos(MarkAngle.ToRadian());
    private const double FitTolerance = 0.005;
    private const double MinSegmentLength = 0.1;
    private const double UnitLength = 1;
    private const int MinCurvePoints = 8;
    private const int MaxCurvePoints = 128;
    private const int SubdivisionCount = 8;
    private const int MinRunLength = 3;
    private const double CurvatureTolerance = 0.05;
    private const int MinPointCount = 2;
    private const double LabelMargin = 5;
    private const int LineWidth = 1;
    private const double SnapTolerance = 0.05;
    private const double MaxCornerAngle = 89;
    private const double NotchDepth = 4;
    private const double NotchWidth = 3;
    private const double MaxIterations = 500;
    private const int CurveDegree = 3;
    private const double StrokeWidth = 1;
    private const double AngleTolerance = 0.02;

    #endregion

    /// <summary>
    /// The design's pieces; GetDisjointPieces groups this collection by piece name.
    /// </summary>
    private readonly CCollection<CPiece> pieces;
    private readonly CCollection<CEntity> entities;
    private CGrading grading;
    private bool hasGradingPiece;
    private BoundsD? bounds;

    #region GRAPHICS

    private static readonly double[] QuadratureNodes;
    private const int MaxBitmapSize = 2048;

    #endregion

    /// <summary>
    /// Find intersections between self lines.
    /// </summary>
    public List<SelfIntersectionHit> FindSelfIntersections()
    {
        // Each switch assigns skip before it is read, so no value carries over from one entity to
        // the next.
        bool skip;
        var hits = new List<SelfIntersectionHit>();
        foreach (var entity in this.Entities)
        {
            if (entity.Visible)
            {
                if (entity.Locked == false)
                {
                    if (entity is CPath path)
                    {
                        // The range pattern matches every CLayerType declared from Stitch through
                        // Gridline. Inserting or reordering enum members therefore changes which
                        // layers are excluded here and in the other checks.
                        switch (path.Layer.Type)
                        {
                            case >= CLayerType.Stitch and <= CLayerType.Gridline:
                                skip = true;
                                break;
                            default:
                                skip = false;
                                break;
                        }
                        if (skip != true)
                        {
                            // Piece name and piece info paths are left out as well. Paths that
                            // pass both filters have their own intersections appended in entity
                            // order. When no entity qualifies, the returned list is empty.
                            switch (path.Layer.Type)
                            {
                                case CLayerType.PieceName:
                                case CLayerType.PieceInfo:
                                    skip = true;
                                    break;
                                default:
                                    skip = false;
                                    break;
                            }
                            if (skip != true)
                            {
                                hits.AddRange(path.FindSelfIntersections());
                            }
                        }
                    }
                }
            }
        }
        return hits;
    }

    /// <summary>
    /// Find duplicated lines.
    /// </summary>
    public DuplicateLineResult FindDuplicateLines(double tolerance)
    {
        // Entities are compared only within a group. The loose ones, which have no parent, form
        // one group, and each piece's entities form another.
        var result = new DuplicateLineResult();
        var looseEntities = new List<CEntity>();
        foreach (var entity in this.Entities)
        {
            if (entity.Parent == null)
            {
                looseEntities.Add(entity);
            }
        }
        // One result object is shared by every call below and returned as it stands.
        RemoveDuplicateLines(result, looseEntities, tolerance);
        foreach (var piece in this.Pieces)
        {
            // ToList gives RemoveDuplicateLines a new list rather than the piece's own collection.
            RemoveDuplicateLines(result, piece.Entities.ToList(), tolerance);
        }
        return result;
    }

    /// <summary>
    /// Find short lines.
    /// </summary>
    public ShortLineResult FindShortLines(double maxLength)
    {
        bool skip;
        var result = new ShortLineResult();
        foreach (var entity in this.Entities)
        {
            if (entity.Visible)
            {
                if (entity.Locked == false)
                {
                    if (entity is CCurve)
                    {
                        // The layer type is read once and reused below when the curve is also a
                        // path.
                        var layer = entity.Layer.Type;
                        switch (layer)
                        {
                            case >= CLayerType.Stitch and <= CLayerType.Gridline:
                                skip = true;
                                break;
                            default:
                                skip = false;
                                break;
                        }
                        if (skip != true)
                        {
                            // Only sections, circles and arcs are measured. The test is inclusive:
                            // with maxLength 1, a part whose GetLength returns exactly 1 is
                            // reported.
                            foreach (var part in entity.Objects)
                            {
                                switch (part)
                                {
                                    case CSection:
                                    case CCircle:
                                    case Arc:
                                        skip = false;
                                        break;
                                    default:
                                        skip = true;
                                        break;
                                }
                                if (skip != true && part.GetLength() <= maxLength)
                                {
                                    result.UnderLength.Add(part);
                                }
                            }
                            // Paths get a second, edge-level scan for near-zero edges, so one path
                            // can add entries to both UnderLength and ZeroLength. Piece names and
                            // infos are left out only from this scan.
                            if (entity is CPath path)
                            {
                                switch (layer)
                                {
                                    // Exclude
                                    case CLayerType.PieceName:
                                    case CLayerType.PieceInfo:
                                        skip = true;
                                        break;
                                    default:
                                        skip = false;
                                        break;
                                }
                                if (skip != true)
                                {
                                    foreach (CEdge edge in path.Edges())
                                    {
                                        // Only edges whose Segment is a CSegment are recorded, so
                                        // a short edge on any other segment kind is passed over.
                                        if (edge.Length <= IndexConstants.DoubleConstant(2))
                                        {
                                            if (edge.Segment is CSegment segment)
                                            {
                                                result.ZeroLength.Add(segment);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Find axes not parallel to xy coordinate system.
    /// </summary>
    /// <param name="maxDegree">Deviation from the coordinate system axes in degree</param>
    public HashSet<CObject> FindTiltedAxisLines(double maxDegree)
    {
        bool skip;
            HashSet<CObject> tilted = new HashSet<CObject>();
        foreach (CEntity entity in this.Entities)
        {
            if (entity.Visible)
            {
                if (entity.Locked == false)
                {
                    if (entity is CCurve)
                    {
                        // Unlike the other checks, only PieceName is excluded here; PieceInfo
                        // curves are still examined.
                        switch (entity.Layer.Type)
                        {
                            case CLayerType.PieceName:
                            case >= CLayerType.Stitch and <= CLayerType.Gridline:
                                skip = true;
                                break;
                            default:
                                skip = false;
                                break;
                        }
                        if (skip != true)
                        {
                            foreach (CObject part in entity.Objects)
                            {
                                if (part is CSection section)
                                {
                                    // Only selected sections are measured, so the result depends
                                    // on the current selection.
                                    if (section.IsSelected)
                                    {
                                        // The chord runs from the vertex before the first edge to
                                        // the vertex after the last. A section therefore needs at
                                        // least one edge, and a missing end vertex leaves it out.
                                        CVertex start = section.Edges[0].PrevVertex;
                                        List<CEdge> edges = section.Edges;
                                        CVertex end = edges[edges.Count - 1].NextVertex;
                                        if (start != null && end != null)
                                        {
                                            double deltaX =
                                                Math.Abs(start.Position.X - end.Position.X);
                                            double deltaY =
                                                Math.Abs(start.Position.Y - end.Position.Y);
                                            // Taking the smaller and larger extent folds every
                                            // direction into one case. A chord of 100 by 30 gives
                                            // minDelta 30 and maxDelta 100, whichever axis is
                                            // longer. Sections whose smaller extent is below the
                                            // threshold are skipped.
                                            double minDelta = Math.Min(deltaX, deltaY);
                                            if (minDelta < IndexConstants.DoubleConstant(25))
                                            {
                                                continue;
                                            }
                                            double maxDelta = Math.Max(deltaX, deltaY);
                                            if (maxDelta <= IndexConstants.DoubleConstant(0))
                                            {
                                                continue;
                                            }
                                            // Because minDelta never exceeds maxDelta, Atan2 stays
                                            // between 0 and π/4; for 30 and 100 it is about 0.2915
                                            // before scaling. A section is kept only when the
                                            // scaled value is at most maxDegree, and the HashSet
                                            // holds each section once.
                                            double degree = Math.Atan2(minDelta, maxDelta) * IndexConstants.DoubleConstant(71);
                                            if (degree > maxDegree)
                                            {
                                                continue;
                                            }
                                            tilted.Add(section);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return tilted;
    }

    /// <summary>
    /// Find objects outside of pieces.
    /// </summary>
    // ReSharper disable once CognitiveComplexity
    public OutsideElementResult FindOutsideElements()
    {
        bool skip;
        var result = new OutsideElementResult();
        foreach (var piece in this.Pieces)
        {
            if (piece.Visible)
            {
                if (piece.Locked == false)
                {
                    // A piece whose outline cannot be turned into a ring region is skipped
                    // together with all its entities.
                    if (TryGetRingRegion(piece.Outline, out var regionIndex, out var outlinePoints))
                    {
                        foreach (CEntity entity in piece.Entities)
                        {
                            if (entity.Visible)
                            {
                                if (entity.Locked == false)
                                {
                                    var layer = entity.Layer.Type;
                                    // Two enum ranges are excluded, Stitch through Gridline and
                                    // Cut through Marker, so both depend on the declared order of
                                    // CLayerType.
                                    switch (layer)
                                    {
                                        case >= CLayerType.Stitch and <= CLayerType.Gridline:
                                            skip = true;
                                            break;
                                        default:
                                            switch (layer)
                                            {
                                                case >= CLayerType.Cut and <= CLayerType.Marker:
                                                    skip = true;
                                                    break;
                                                default:
                                                    skip = false;
                                                    break;
                                            }

                                            break;
                                    }
                                    if (skip != true)
                                    {
                                        if (entity is CCurve)
                                        {
                                            // Each accepted part of a curve is sampled and
                                            // reported on its own. The continue keeps the curve
                                            // entity itself from also reaching the fallback below.
                                            foreach (var part in entity.Objects)
                                            {
                                                switch (part)
                                                {
                                                    case CSection:
                                                    case CCircle:
                                                    case Arc:
                                                        skip = false;
                                                        break;
                                                    default:
                                                        skip = true;
                                                        break;
                                                }
                                                if (skip != true)
                                                {
                                                    ReportOutsideElements(result, regionIndex, part, SampleObjectPoints(part));
                                                }
                                            }
                                            continue;
                                        }
                                        if (entity is CSymbol symbol)
                                        {
                                            // A symbol whose points cannot be collected is not
                                            // skipped; it drops through to the outline fallback.
                                            if (TryCollectSymbolPoints(symbol, out var symbolPoints))
                                            {
                                                ReportOutsideElements(result, regionIndex, symbol, symbolPoints);
                                                continue;
                                            }
                                        }
                                        // The fallback tests the points along the entity's own
                                        // outline: a text's box, a symbol's or a bitmap's corners.
                                        ReportOutsideElements(result, regionIndex, entity, YieldPoints(GetEntityPoints(entity)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Find seam lines of unlocked pieces and sort them by their position against the piece outline.
    /// </summary>
    public UnlockedSeamResult FindUnlockedSeams()
    {
        var result = new UnlockedSeamResult();
        foreach (var piece in this.Pieces)
        {
            if (piece.Visible)
            {
                if (piece.Locked == false)
                {
                    // As in FindOutsideElements, pieces whose outline gives no ring region are
                    // passed over. Within the rest, only seam-line paths are classified.
                    if (TryGetRingRegion(piece.Outline, out var regionIndex, out var outlinePoints))
                    {
                        foreach (CEntity entity in piece.Entities)
                        {
                            if (entity.Visible)
                            {
                                if (entity.Locked == false)
                                {
                                    if (entity is CPath path && path.Layer.Type == CLayerType.Seamline)
                                    {
                                        ClassifyUnlockedSeam(result, regionIndex, path);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    // ReSharper disable once CognitiveComplexity
    private static void ClassifyUnlockedSeam(UnlockedSeamResult result, RingRegionIndex regionIndex, CPath path)
    {
        // A sample point located neither Inside nor Outside sets no flag; this is how seams lying
        // on the outline end up in SameAsBoundary.
        bool hasInside = false;
        bool hasOutside = false;
        bool hasPoints = false;
        foreach (Vector2d point in path.SamplePoints(IndexConstants.IntConstant(34)))
        {
            hasPoints = true;
            RingRegion region = regionIndex.Locate(point);
            if (region == RingRegion.Outside)
            {
                hasOutside = true;
            }
            else if (region == RingRegion.Inside)
            {
                hasInside = true;
            }

            // Once both sides have been seen the answer cannot change, so sampling stops early.
            if (hasInside && hasOutside)
            {
                break;
            }
        }

        // A path that yields no sample points is put in no list.
        if (hasPoints == false)
        {
            return;
        }

        if (hasInside && hasOutside)
        {
            result.Straddling.Add(path);
            return;
        }

        if (hasInside && hasOutside == false)
        {
            result.Inside.Add(path);
            return;
        }

        if (hasInside == false && hasOutside)
        {
            result.Outside.Add(path);
            return;
        }

        // Reached only when samples exist but none is Inside or Outside. For samples Inside,
        // Inside and one on neither side, the path goes to Inside; one Outside sample among them
        // would make it Straddling instead.
        result.SameAsBoundary.Add(path);
    }

    /// <summary>
    /// Find curves buildable in CAD.
    /// </summary>
    // ReSharper disable once CognitiveComplexity
    public List<CurveCandidateRun> FindCurveCandidates(double maxDeviation)
    {
        bool skip;
        var runs = new List<CurveCandidateRun>();
        foreach (var entity in this.Entities)
        {
            if (entity.Visible)
            {
                if (entity.Locked == false)
                {
                    if (entity is CPath path)
                    {
                        // The same two exclusions as FindSelfIntersections, tested in the other
                        // order; the outcome does not depend on that order.
                        switch (path.Layer.Type)
                        {
                            case CLayerType.PieceName:
                            case CLayerType.PieceInfo:
                                skip = true;
                                break;
                            default:
                                switch (path.Layer.Type)
                                {
                                    case >= CLayerType.Stitch and <= CLayerType.Gridline:
                                        skip = true;
                                        break;
                                    default:
                                        skip = false;
                                        break;
                                }

                                break;
                        }
                        if (skip != true)
                        {
                            // Every accepted path appends its runs to the one list, so runs appear
                            // grouped in entity order.
                            FindCurveCandidates2(runs, path, maxDeviation);
                        }
                    }
                }
            }
        }
        return runs;
    }

    /// <summary>
    /// Find curve candidates on a path.
    /// </summary>
    public static List<CurveCandidateRun> FindCurveCandidates(CPath path, double maxDeviation)
    {
        List<CurveCandidateRun> runs = new List<CurveCandidateRun>();
        // This overload applies no visibility, lock or layer filter, so the caller's path is
        // always searched.
        CDesign.FindCurveCandidates2(runs, path, maxDeviation);
        return runs;
    }

    #region Design file

    /// <summary>
    /// Opens a design file: a DXF of AAMA/ASTM layers, each block one piece of one size. Its boundary,
    /// sew, grain, internal and cut-out lines become the paths of the piece, its notch lines notches of its
    /// boundary and its drill points drills; null when it is no DXF.
    /// </summary>
    public static CDesign? Load(string path)
    {
        Zenretia.Dxf.DxfDocument doc;
        try
        {
            // The using declaration is scoped to the try block, so the reader is disposed after
            // the document is built. Only DxfException becomes a null result; other failures, such
            // as a missing file, propagate to the caller.
            using var reader = new System.IO.StreamReader(path);
            doc = new Zenretia.Dxf.DxfDocument(reader);
        }
        catch (Zenretia.Dxf.DxfException)
        {
            return null;
        }

        var design = new CDesign(new CStyleData(doc));
        // Every block becomes exactly one piece, even if none of its entities yields a path.
        foreach (var block in doc.BlocksSection.DxfBlockss.Values)
        {
            var paths = new List<CEntity>();
            foreach (var entity in block.Entities)
            {
                // Only X and Y are kept; any Z value is dropped.
                var points = entity.Points.Select(p => new Vector2d(p.X, p.Y)).ToList();
                // A drill point gives no size: a drill of unit diameter marks it.
                if (entity.Layer == Zenretia.Dxf.DxfAstmLayers.Drill && points.Count > 0)
                    paths.Add(new CDrill(points[0], 1));
                // Drill and notch layers have no mapping in LayerTypeOf, so their entities stop
                // here. Drills were already added above, and notches are handled after this loop.
                if (entity.Type is not ("POLYLINE" or "LWPOLYLINE" or "LINE") || points.Count < 2 || LayerTypeOf(entity.Layer) is not CLayerType type)
                    continue;
                // A closed entity whose last point differs from its first gets the first point
                // appended, so the point list itself closes. A list that already ends on its first
                // point is left unchanged.
                if (entity.Closed && points[0] != points[^1])
                    points.Add(points[0]);
                paths.Add(new CPath(CSegment.Create(points, entity.Closed))
                {
                    Layer = new CLayer(SkiaSharp.SKColors.Black, SkiaSharp.SKColors.White) { Type = type, LayerName = entity.Layer },
                });
            }
            // A notch is a line from the boundary into the piece: its start becomes a notch of the boundary.
            var outline = paths.OfType<CPath>().FirstOrDefault(p => p.GetLayerType() == CLayerType.Boundary);
            foreach (var entity in block.Entities.Where(e => e.Layer == Zenretia.Dxf.DxfAstmLayers.Notch && e.Points.Count == 2))
            {
                Vector2d start = new(entity.Points[0].X, entity.Points[0].Y), end = new(entity.Points[1].X, entity.Points[1].Y);
                // The notch start is inserted into the outline's first segment only. If there is
                // no outline, or Insert or ToNotch gives null, nothing happens. Otherwise angle
                // and depth come from the line itself: a line from (10, 0) to (10, 4) gives depth
                // 4 and the angle of the vector (0, 4).
                if (outline?.Segments[0].Insert(start)?.ToNotch(CNotchType.I) is CNotch notch)
                    (notch.Direction, notch.Angle, notch.Depth) = (CNotchDirection.Custom, (end - start).Angle().ToDegree(), (end - start).Length);
            }
            // The piece keeps the block's size, which GetDisjointPieces compares with the sample
            // size.
            design.Pieces.Add(new CPiece(new CPieceData(block) { Size = block.Size }, paths));
        }
        return design;
    }

    /// <summary>
    /// Maps ASTM layer names to layer types. Any other name gives null, and Load then makes no path
    /// from that entity.
    /// </summary>
    private static CLayerType? LayerTypeOf(string layer) => layer switch
    {
        Zenretia.Dxf.DxfAstmLayers.Boundary => CLayerType.Boundary,
        Zenretia.Dxf.DxfAstmLayers.Sewline => CLayerType.Sew,
        Zenretia.Dxf.DxfAstmLayers.GrainLine => CLayerType.Grain,
        Zenretia.Dxf.DxfAstmLayers.Internal => CLayerType.InternalLine,
        Zenretia.Dxf.DxfAstmLayers.InternalCutouts => CLayerType.InternalCut,
        Zenretia.Dxf.DxfAstmLayers.Mirror => CLayerType.Mirror,
        _ => null,
    };

    /// <summary>
    /// The pieces grouped by name: each group's piece of the sample size (else its first) with the
    /// piece's other sizes.
    /// </summary>
    public IEnumerable<(CPiece, List<CPiece>)> GetDisjointPieces()
    {
        // A lazy iterator: the grouping runs on enumeration and sees the pieces as they are at
        // that time.
        foreach (var group in pieces.GroupBy(p => p.Name))
        {
            // GroupBy never yields an empty group, so First cannot throw. If several pieces have
            // the sample size, the first one is chosen and the others go into the list.
            var first = group.FirstOrDefault(p => p.Info.Size == styleData.SampleSize) ?? group.First();
            // Pieces are separated with !=, so each group's chosen piece is left out of its own
            // list.
            yield return (first, group.Where(p => p != first).ToList());
        }
    }

    #endregion
}
