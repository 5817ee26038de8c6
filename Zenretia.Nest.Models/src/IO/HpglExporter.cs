using System.Linq;
using DynamicData;
using NetTopologySuite.Geometries;
using SkiaSharp;
using Topten.RichTextKit;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using PlotterSettings = Zenretia.Nest.Models.MkSettings;
using Zenretia.Numerics;
using Zenretia.Plotting.Hpgl;
using Zenretia.Plotting.Hpgl.IO;

namespace Zenretia.Nest.IO;

public partial class HpglExporter
{
    private const double Tolerance = 1e-6;

    private static readonly List<CLayerType> OverlayLayers = [CLayerType.Label, CLayerType.Inner, CLayerType.Symbol];

    public bool EachPieceOneByOne { get; set; }

    private readonly HpglBuilder _builder;
    private int _boundaryPen = 3;
    private int _punchHolePen = 4;
    private int _notchPen = 2;
    private int _internalPen = 1;
    private int _labelPen = 1;
    private int _textPen = 1;
    private readonly MkLabelOptions _labelOptions;

    public bool ShowText { get; set; } = false;

    public bool ShowGrainLine { get; set; } = false;
    public bool ShowInternalCuts { get; set; } = false;
    public bool ShowNotches { get; set; } = false;
    public bool ShowInternals { get; set; } = false;
    public bool ShowDrillHole { get; set; } = false;
    public bool ShowSewingLine { get; set; } = false;

    public int BoundaryPen
    {
        get => _boundaryPen;
        set => _boundaryPen = value;
    }
    public int PunchHolePen
    {
        get => _punchHolePen;
        set => _punchHolePen = value;
    }
    public int NotchPen
    {
        get => _notchPen;
        set => _notchPen = value;
    }
    public int InternalPen
    {
        get => _internalPen;
        set => _internalPen = value;
    }
    public int LabelPen
    {
        get => _labelPen;
        set => _labelPen = value;
    }
    public int TextPen
    {
        get => _textPen;
        set => _textPen = value;
    }

    public HpglExporter(MkLabelOptions labelOptions)
    {
        _builder = new HpglBuilder();
        _labelOptions = labelOptions;
        LoadPenSettings();
    }

    private void LoadPenSettings()
    {
        BoundaryPen = PlotterSettings.Default.BoundaryPen;
        PunchHolePen = PlotterSettings.Default.PunchHolePen;
        NotchPen = PlotterSettings.Default.NotchPen;
        InternalPen = PlotterSettings.Default.InternalPen;
        LabelPen = PlotterSettings.Default.LabelPen;
        TextPen = PlotterSettings.Default.TextPen;
    }

    public void Save(string filePath, MkMarker marker)
    {
        var writer = new HpglWriter();
        _builder.Initialize();
        ExportMarkerToCutter(marker);
        _builder.Finish();
        writer.Write(filePath, _builder.GetCommands());
    }

    private void ExportMarkerToCutter(MkMarker marker)
    {
        (string _, SKPath labelPath, SKRect labelRect) = BuildMarkerSkPath(marker);
        float labelOffset = labelRect.Width * 1f + 10f;
        _builder.SetTransform(System.Numerics.Matrix3x2.CreateTranslation(labelOffset, 0f));

        if (EachPieceOneByOne)
        {
            foreach (MkPart part in marker.Places)
            {
                ExportPartToCutter(part);
            }
        }
        else
        {
            foreach (MkPart part in marker.Places)
            {
                ExportPartToCutter(part);
            }
        }

        _builder.ResetTransform();
        double maxRight = 0.0;

        foreach (MkPart part in marker.Places)
        {
            BoundsD bounds = part.PlaceBounds;
            double right = bounds.MaxX;

            if (right > maxRight)
            {
                maxRight = right;
            }
        }

        maxRight += MkMarker.GetMarkerMargin(marker);

        _builder.SelectPen(BoundaryPen);
        _builder.PenUp(new System.Numerics.Vector2(labelOffset, 0f));
        _builder.PenDown(new System.Numerics.Vector2((float)maxRight + labelOffset, 0f));
        _builder.PenDown(new System.Numerics.Vector2((float)maxRight + labelOffset, (float)marker.Height));
        _builder.PenDown(new System.Numerics.Vector2(labelOffset, (float)marker.Height));
        _builder.PenDown(new System.Numerics.Vector2(labelOffset, 0f));

        Matrix3x2d labelMatrix = Matrix3x2d.Identity;
        labelMatrix = labelMatrix * Matrix3x2d.CreateScale(1.0, 1.0);
        labelMatrix = labelMatrix * Matrix3x2d.CreateRotation(Math.PI / 2);
        labelMatrix = labelMatrix * Matrix3x2d.CreateScale(1.0, -1.0);
        labelMatrix = labelMatrix * Matrix3x2d.CreateTranslation(labelRect.Width / 2f * 1f + 5f, labelRect.Height / 2f * 1f + 5f);

        _builder.SetTransform(ToMatrix3x2(labelMatrix));
        _builder.SelectPen(LabelPen);
        _builder.DrawPath(labelPath);
        _builder.ResetTransform();
    }

    private static (string Text, SKPath Path, SKRect Bounds) BuildMarkerSkPath(MkMarker marker)
    {
        string separator = "";
        Dictionary<MkSize, SizeBundleItem> sizes = marker.SizeBundle.Items;
        string sizeText = string.Join(separator, sizes.Select(it => $"{it.Key.Name}{it.Value.Quantity}"));

        double height = marker.Height / 10.0;
        double length = marker.Layout.Length / 10.0;
        string text = $"{marker.Name}{height}{length}{sizeText}";

        var block = new TextBlock();
        var style = new Style();
        style.TextColor = SKColors.Black;
        block.AddText(text, style);
        SKPath path = block.ToSKPath();
        SKRect bounds = path.Bounds;

        return (text, path, bounds);
    }

    public static System.Numerics.Matrix3x2 ToMatrix3x2(Matrix3x2d m)
    {
        return new System.Numerics.Matrix3x2((float)m.M11, (float)m.M12, (float)m.M21, (float)m.M22, (float)m.M31,
            (float)m.M32);
    }

    private CPath GetGarmentShape(CPiece piece)
    {
        List<CEntity> sorted = piece.Entities.ToList();
        List<CEntity> entities = sorted.Where(e => e is not CBitmap).ToList();
        CPath shape;

        if (piece.HasSewLine)
        {
            if (!piece.Entities.Any(e => e.Layer.Type == CLayerType.Cut))
            {
                shape = piece.CutPath!;
                entities.RemoveAll(e => e.Layer.Type == CLayerType.Cut);
                CPath outline = Utils.ApproximateClipping(piece.Outline, false);
                IEnumerable<CNotch> notches = Utils.ProcessNotchEdge(outline);
                notches.ForEach(n => n.IsCorner = false);
                entities.Remove(piece.Outline);
                entities.Add(outline);
                return shape;
            }
        }

        if (piece.HasSewLine && piece.Outline.Area > piece.CutPath!.Area)
        {
            shape = piece.Outline;
        }
        else if (piece.Entities.Any(e => e.Layer.Type == CLayerType.Cut))
        {
            if (piece.Outline.Area > piece.CutPath!.Area)
            {
                shape = piece.Outline;
            }
            else
            {
                shape = (CPath)entities.First(e => e.Layer.Type == CLayerType.Cut);
            }
        }
        else
        {
            shape = piece.Outline;
        }

        return shape;
    }

    private static (List<CNotch> InternalNotches, List<CNotch> SideNotches, CPath Skeleton) ExtractNotchAndRightAngleEntity(CPath path)
    {
        double startDistance = 0.0;
        double perimeter = 0.0;
        double span = 0.0;
        double apexDistance = 0.0;
        List<CNotch> notches = Utils.ProcessNotchEdge(path).ToList();
        path = Utils.ApproximateClipping(path, false);

        if (notches.IsEmpty())
        {
            return (new List<CNotch>(), new List<CNotch>(), path);
        }

        List<CNotch> internalNotches = new List<CNotch>();
        internalNotches.Add(notches.Where(it => !it.IsCorner && it.Type != CNotchType.Left && it.Type != CNotchType.Right));
        notches.Remove(internalNotches);

        List<CNotch> sideNotches = notches.Where(it => it.Type == CNotchType.Left || it.Type == CNotchType.Right).ToList();
        notches.Remove(sideNotches);

        List<(Vector2d First, Vector2d Second, Vector2d Apex)> triangles = [];
        List<CSegment> segments = [];

        foreach (CNotch notch in notches)
        {
            startDistance = path.GetDistanceToPointFromStart(notch.Corners[0], true);
            Vector2d[] corners = notch.Corners;
            double endDistance = path.GetDistanceToPointFromStart(corners[^1], true);
            perimeter = path.Length;
            span = ((endDistance - startDistance) % perimeter + perimeter) % perimeter;

            if (span <= perimeter - span)
            {
                apexDistance = (startDistance + span / 3.0) % perimeter;
            }
            else
            {
                apexDistance = ((startDistance - (perimeter - span) / 3.0) % perimeter + perimeter) % perimeter;
            }

            Vector2d? apex = path.GetPoint(apexDistance, true);
            triangles.Add((notch.Corners[0], notch.Corners[^1], apex.Value));

            if (notch.Type == CNotchType.RightAngle)
            {
                CPath first = new CLine(notch.Corners[0], notch.Corners[1]);
                CPath middle = CPath.FromPoints(notch.Corners[1..^1]);
                CPath last = new CLine(notch.Corners[^2], notch.Corners[^1]);
                CPath joined = Utils.Join([first, middle, last], [], false).Simplify(5, 0.01);
                segments.AddRange(joined.GetSegments());
            }
            else
            {
                segments.AddRange(CPath.FromPoints(notch.Corners, false).GetSegments());
            }
        }

        List<Vector2d> breakPoints = triangles.Select(it => it.First).Concat(triangles.Select(it => it.Second)).ToList();
        List<CPath> pieces = path.SplitAt(breakPoints, false).Cast<CPath>().ToList();

        foreach ((Vector2d First, Vector2d Second, Vector2d Apex) triangle in triangles)
        {
            Vector2d origin = triangle.Apex;
            CPath nearest = pieces.MinBy(it =>
            {
                return !it.TryClosestTo(origin, 100.0, out Vector2d? result) || !result.HasValue
                    ? 100.0
                    : Vector2d.Distance(origin, result.Value);
            });
            pieces.Remove(nearest);
        }

        segments.AddRange(pieces.SelectMany(it => it.GetSegments()));
        List<CPath> merged = segments.Merge(false, true);

        merged.Remove(merged.Where(it => it.Length < 1.0).ToList());

        if (merged.Count == 0)
        {
            merged.Add(path);
        }

        return (internalNotches, sideNotches, merged.FirstOrDefault(CPath.Empty));
    }

    private Geometry GetGeometries(CEntity entity)
    {
        List<Geometry> geometries = [];

        switch (entity)
        {
            case Arc arc:
                foreach (CEntity item in Split(arc, false, arc.LineType).ToList())
                {
                    geometries.Add(GetGeometry(item));
                }

                break;
            case CCircle circle:
                foreach (CEntity item in Split(circle, true, circle.LineType).ToList())
                {
                    geometries.Add(GetGeometry(item));
                }

                break;
            case CText text:
                {
                    float textSize = (float)text.TextHeight;
                    float baseScale = 0.1f;
                    BoundsD bounds = text.Bounds;
                    Vector2d position = bounds.Min;
                    System.Numerics.Matrix3x2 matrix = ToMatrix3x2(Matrix3x2d.Identity
                        * Matrix3x2d.CreateScale(baseScale, baseScale)
                        * Matrix3x2d.CreateScale(textSize, textSize)
                        * Matrix3x2d.CreateScale(1.0, -1.0)
                        * Matrix3x2d.CreateTranslation(position.X, position.Y));

                    var block = new TextBlock();
                    var style = new Style();
                    style.TextColor = text.Color.GetValueOrDefault();
                    block.AddText(text.Text, style);

                    using (SKPath textPath = block.ToSKPath())
                    {
                        List<Geometry> textGeometries = ExtractGeometries(textPath, matrix);
                        geometries.AddRange(textGeometries);
                    }

                    break;
                }
            case CPath cPath:
                foreach (CEntity item in Split(cPath, cPath.IsClosed, cPath.LineType).ToList())
                {
                    geometries.Add(GetGeometry(item, item is CPath { IsClosed: true }));
                }

                break;
        }

        return Utils.GeometryFactory.BuildGeometry(geometries);
    }

    private Geometry GetGeometry(CEntity entity, bool closed = false)
    {
        if (entity == null)
        {
            return null;
        }

        Coordinate[] coordinates = GetAllTransformedPoints(entity)
            .Select(it => Utils.CreateCoordinates(it.X, it.Y))
            .ToArray();

        if (closed && coordinates.Length != 0 && !Utils.IsEqual(coordinates[0], coordinates[^1]))
        {
            Coordinate[] array = new Coordinate[coordinates.Length + 1];
            Array.Copy(coordinates, array, coordinates.Length);
            array[^1] = coordinates[0];
            coordinates = array;
            return Utils.GeometryFactory.CreateLinearRing(coordinates);
        }

        return Utils.GeometryFactory.CreateLineString(coordinates);
    }

    private Geometry GetGeometry(CNotch notch)
    {
        if (notch == null)
        {
            return null;
        }

        Coordinate[] array = notch.GetPoints()
            .Select(it => Utils.CreateCoordinates(it.X, it.Y))
            .ToArray();
        return Utils.GeometryFactory.CreateLineString(array);
    }

    private List<Geometry> ExtractGeometries(SKPath inputPath, System.Numerics.Matrix3x2 matrix3X2)
    {
        List<Geometry> list = [];

        if (inputPath == null || inputPath.PointCount == 0)
        {
            return list;
        }

        GeometryFactory g = Utils.GeometryFactory;
        SKPath.RawIterator rawIterator = inputPath.CreateRawIterator();

        try
        {
            SKPoint[] array = new SKPoint[4];
            List<Coordinate> coordinates = [];

            while (true)
            {
                SKPathVerb sKPathVerb = rawIterator.Next(array);

                if (sKPathVerb == SKPathVerb.Done)
                {
                    break;
                }

                switch (sKPathVerb)
                {
                    case SKPathVerb.Move:
                        {
                            if (coordinates.Count > 0)
                            {
                                Geometry geometry = GetGeometry(coordinates, g);

                                if (geometry != null)
                                {
                                    list.Add(geometry);
                                }

                                coordinates.Clear();
                            }

                            coordinates.Add(ToPoint2d(array[0], matrix3X2));
                            break;
                        }
                    case SKPathVerb.Line:
                        coordinates.Add(ToPoint2d(array[1], matrix3X2));
                        break;
                    case SKPathVerb.Quad:
                        {
                            List<SKPoint> range = BuildSkPointsFromQuadBezier(array[0], array[1], array[2], 10);
                            coordinates.AddRange(range.Select(it => ToPoint2d(it, matrix3X2)));
                            break;
                        }
                    case SKPathVerb.Conic:
                        {
                            List<SKPoint> range2 = GenerateConicArcSkPoints(array[0], array[1], array[2], rawIterator.ConicWeight(), 10);
                            coordinates.AddRange(range2.Select(it => ToPoint2d(it, matrix3X2)));
                            break;
                        }
                    case SKPathVerb.Cubic:
                        {
                            List<SKPoint> range3 = GenerateCubicBezierSkPoints(array[0], array[1], array[2], array[3], 10);
                            coordinates.AddRange(range3.Select(it => ToPoint2d(it, matrix3X2)));
                            break;
                        }
                    case SKPathVerb.Close:
                        if (coordinates.Count > 0 && !Utils.IsEqual(coordinates[0], coordinates[coordinates.Count - 1]))
                        {
                            coordinates.Add(coordinates[0]);
                        }

                        break;
                }
            }

            if (coordinates.Count > 0)
            {
                Geometry geometry2 = GetGeometry(coordinates, g);

                if (geometry2 != null)
                {
                    list.Add(geometry2);
                }
            }

            return list;
        }
        finally
        {
            rawIterator?.Dispose();
        }
    }

    private Coordinate ToPoint2d(SKPoint point, System.Numerics.Matrix3x2 matrix3X2)
    {
        System.Numerics.Vector2 sysVector = System.Numerics.Vector2.Transform(new System.Numerics.Vector2(point.X, point.Y), matrix3X2);
        return Utils.CreateCoordinates(sysVector.X, sysVector.Y);
    }

    private List<SKPoint> BuildSkPointsFromQuadBezier(SKPoint start, SKPoint control, SKPoint end, int segments)
    {
        List<SKPoint> points = [];

        for (int i = 1; i <= segments; i++)
        {
            float t = i / (float)segments;
            float u = 1f - t;
            float tt = t * t;
            float uu = u * u;
            float x = uu * start.X + 2f * u * t * control.X + tt * end.X;
            float y = uu * start.Y + 2f * u * t * control.Y + tt * end.Y;
            points.Add(new SKPoint(x, y));
        }

        return points;
    }

    private List<SKPoint> GenerateConicArcSkPoints(SKPoint start, SKPoint control, SKPoint end, float weight, int segments)
    {
        List<SKPoint> points = [];

        for (int i = 1; i <= segments; i++)
        {
            float t = i / (float)segments;
            float u = 1f - t;
            float denominator = u * u + 2f * u * t * weight + t * t;
            float x = (u * u * start.X + 2f * u * t * weight * control.X + t * t * end.X) / denominator;
            float y = (u * u * start.Y + 2f * u * t * weight * control.Y + t * t * end.Y) / denominator;
            points.Add(new SKPoint(x, y));
        }

        return points;
    }

    private List<SKPoint> GenerateCubicBezierSkPoints(SKPoint start, SKPoint control1, SKPoint control2, SKPoint end, int segments)
    {
        List<SKPoint> points = [];

        for (int i = 1; i <= segments; i++)
        {
            float t = i / (float)segments;
            float u = 1f - t;
            float tt = t * t;
            float uu = u * u;
            float uuu = uu * u;
            float ttt = tt * t;
            float x = uuu * start.X + 3f * uu * t * control1.X + 3f * u * tt * control2.X + ttt * end.X;
            float y = uuu * start.Y + 3f * uu * t * control1.Y + 3f * u * tt * control2.Y + ttt * end.Y;
            points.Add(new SKPoint(x, y));
        }

        return points;
    }

    private static IEnumerable<CEntity> Split(CEntity entity, bool reversed, CLineType? lineType = null, bool started = false, bool closed = false)
    {
        if (entity == null)
        {
            yield break;
        }

        if (lineType == CLineType.Solid)
        {
            yield return entity;
            yield break;
        }

        double[] pattern = GetDashPattern(lineType, closed);

        if (pattern.Length == 0)
        {
            CEntity copy = entity.Clone(false);
            copy.LineType = CLineType.Solid;
            yield return copy;
            yield break;
        }

        Vector2d[] points = GetAllTransformedPoints(entity).ToArray();

        if (reversed && points.Length > 2)
        {
            Vector2d[] closedPoints = new Vector2d[points.Length + 1];
            Array.Copy(points, closedPoints, points.Length);
            closedPoints[^1] = points[0];
            points = closedPoints;
        }

        if (points.Length < 2)
        {
            CEntity copy = entity.Clone(false);
            copy.LineType = CLineType.Solid;
            yield return copy;
            yield break;
        }

        double length = 0.0;

        for (int i = 0; i < points.Length - 1; i++)
        {
            length += (points[i + 1] - points[i]).Length;
        }

        double[] dashLengths = pattern.Where(it => it > Tolerance).ToArray();

        if (dashLengths.Length == 0)
        {
            CEntity copy = entity.Clone(false);
            copy.LineType = CLineType.Solid;
            yield return copy;
            yield break;
        }

        double patternLength = dashLengths.Sum();

        if (length <= dashLengths[0] * 5.0 && dashLengths.Length <= 2)
        {
            CEntity copy = entity.Clone(false);
            copy.LineType = CLineType.Solid;
            yield return copy;
            yield break;
        }

        if (length < patternLength && patternLength > Tolerance)
        {
            double scale = length / patternLength;

            if (scale < 0.2)
            {
                CEntity copy = entity.Clone(false);
                copy.LineType = CLineType.Solid;
                yield return copy;
                yield break;
            }

            dashLengths = dashLengths.Select(it => it * scale).ToArray();
        }

        List<(bool IsDrawn, List<Vector2d> Points)> polylines = [];
        int patternIndex = 0;
        double remainingDash = dashLengths[0];
        bool isClosed = true;
        List<Vector2d> currentPoints = [points[0]];

        for (int index = 0; index < points.Length - 1; index++)
        {
            Vector2d start = points[index];
            Vector2d end = points[index + 1];
            Vector2d segment = end - start;
            double segmentLength = segment.Length;

            if (segmentLength < Tolerance)
            {
                continue;
            }

            double travelled = 0.0;

            while (travelled + Tolerance < segmentLength)
            {
                double rest = segmentLength - travelled;

                if (rest <= remainingDash + Tolerance)
                {
                    travelled += rest;
                    currentPoints.Add(end);
                    remainingDash = remainingDash - rest;

                    if (!(remainingDash <= Tolerance))
                    {
                        break;
                    }

                    StorePolyline();
                    currentPoints.Add(end);
                    break;
                }

                double ratio = (travelled + remainingDash) / segmentLength;
                Vector2d point = start + segment * ratio;
                travelled += remainingDash;
                currentPoints.Add(point);
                StorePolyline();
                currentPoints.Add(point);
            }
        }

        if (currentPoints.Count > 1)
        {
            polylines.Add((isClosed, currentPoints));
        }

        polylines.RemoveAll(it =>
        {
            if (it.Points.Count < 2)
            {
                return true;
            }

            double total = 0.0;

            for (int i = 0; i < it.Points.Count - 1; i++)
            {
                total += (it.Points[i + 1] - it.Points[i]).Length;
            }

            return total < 0.1;
        });

        if (polylines.Count == 0)
        {
            CEntity copy = entity.Clone(false);
            copy.LineType = CLineType.Solid;
            yield return copy;
            yield break;
        }

        foreach ((bool isDrawn, List<Vector2d> polylinePoints) in polylines)
        {
            if (!started && !isDrawn)
            {
                continue;
            }

            if (polylinePoints.Count < 2)
            {
                continue;
            }

            CPath exportPath = BuildClosedPath(polylinePoints);
            exportPath.LineType = CLineType.Solid;
            yield return exportPath;
        }

        void StorePolyline()
        {
            polylines.Add((isClosed, currentPoints.ToList()));
            currentPoints.Clear();
            patternIndex = (patternIndex + 1) % dashLengths.Length;
            remainingDash = dashLengths[patternIndex];
            isClosed = patternIndex % 2 == 0;
        }
    }

    private static CPath BuildClosedPath(IReadOnlyList<Vector2d> points)
    {
        List<CPath> lines = new List<CPath>(points.Count - 1);

        for (int i = 0; i < points.Count - 1; i++)
        {
            Vector2d delta = points[i + 1] - points[i];

            if (!(delta.Length < Tolerance))
            {
                lines.Add(new CLine(points[i], points[i + 1]));
            }
        }

        if (lines.Count == 0 && points.Count >= 2)
        {
            lines.Add(new CLine(points[0], points[points.Count - 1]));
        }

        return Utils.Join(lines, [], false).Simplify(5, 0.01);
    }
}
