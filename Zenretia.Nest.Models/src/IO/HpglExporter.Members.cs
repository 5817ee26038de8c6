using NetTopologySuite.Geometries;
using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Numerics;

namespace Zenretia.Nest.IO;

public partial class HpglExporter
{
    /// <summary>
    /// Plots a placed part: its outline with the notches cut into it, then the notches, internal lines, cuts,
    /// drill holes, sew line, grain line and texts the settings show, each with its pen.
    /// </summary>
    private void ExportPartToCutter(MkPart part)
    {
        CPiece piece = part.Piece;
        piece = (!piece.Order.ScaleToMaterial) ? piece : PieceHelper.EnlargePieceToMaterialSize(piece) ?? piece;
        if (piece.Outline is null)
        {
            return;
        }

        // The piece's shape is centred and scaled as the piece shape builder makes it, then placed.
        Vector2d center = piece.Outline.ToGeometry().GetBounds().Center();
        Matrix3x2d matrix = Matrix3x2d.Identity
            .Then(Matrix3x2d.CreateTranslation(-center.X, -center.Y))
            .Then(Matrix3x2d.CreateScale(10, 10))
            .Then(part.PlaceMatrix)
            .Then(Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y));

        CPath shape = GetGarmentShape(piece);
        (List<CNotch> internalNotches, List<CNotch> sideNotches, CPath skeleton) = ExtractNotchAndRightAngleEntity(shape);

        _builder.SelectPen(BoundaryPen);
        Plot(GetGeometries(skeleton), matrix);

        if (ShowNotches)
        {
            _builder.SelectPen(NotchPen);
            foreach (CNotch notch in internalNotches.Concat(sideNotches))
            {
                Plot(GetGeometry(notch), matrix);
            }
        }

        foreach (CEntity entity in piece.Entities)
        {
            if (entity == piece.Outline || entity == shape)
            {
                continue;
            }

            (bool shown, int pen, CEntity? plotted) = entity switch
            {
                CText => (ShowText, TextPen, entity),
                CDrill drill => (ShowDrillHole, PunchHolePen, drill.GetCircle()),
                CPunchHole hole => (ShowDrillHole, PunchHolePen, hole.GetShape().FirstOrDefault()),
                _ when entity == piece.SewLine => (ShowSewingLine, InternalPen, entity),
                _ when entity == piece.Grainline => (ShowGrainLine, InternalPen, entity),
                _ when entity == piece.ClipPath => (ShowInternalCuts, BoundaryPen, entity),
                _ when OverlayLayers.Contains(entity.Layer.Type) => (ShowInternals, InternalPen, entity),
                _ => (false, 0, null),
            };
            if (!shown || plotted is null)
            {
                continue;
            }

            _builder.SelectPen(pen);
            Plot(GetGeometries(plotted), matrix);
        }

        // The part's label at its label point, scaled and flipped as the painter draws it.
        if (new SKTextPathCache().TryGet(part.GetPlaceLabelText(_labelOptions), out SKPath labelPath))
        {
            Vector2d at = part.PlaceOutline.LabelPoint;
            double scale = DataTables.GetFloat(12) / DataTables.GetFloat(3) * DataTables.GetFloat(0);
            System.Numerics.Matrix3x2 labelMatrix = ToMatrix3x2(Matrix3x2d.CreateScale(scale, scale)
                .Then(Matrix3x2d.CreateScale(DataTables.GetDouble(1), DataTables.GetDouble(2)))
                .Then(Matrix3x2d.CreateTranslation(at.X, at.Y)));
            _builder.SelectPen(LabelPen);
            Plot(Utils.GeometryFactory.BuildGeometry(ExtractGeometries(labelPath, labelMatrix)), Matrix3x2d.Identity);
        }
    }

    /// <summary>Each line of the geometry: the pen up to its first point, down along the rest.</summary>
    private void Plot(Geometry? geometry, Matrix3x2d matrix)
    {
        if (geometry is null)
        {
            return;
        }

        for (int i = 0; i < geometry.NumGeometries; i++)
        {
            switch (geometry.GetGeometryN(i))
            {
                case LineString line:
                    PlotLine(line.Coordinates, matrix);
                    break;
                case Polygon polygon:
                    PlotLine(polygon.ExteriorRing.Coordinates, matrix);
                    foreach (LineString hole in polygon.InteriorRings)
                    {
                        PlotLine(hole.Coordinates, matrix);
                    }

                    break;
            }
        }
    }

    private void PlotLine(Coordinate[] coordinates, Matrix3x2d matrix)
    {
        for (int i = 0; i < coordinates.Length; i++)
        {
            Vector2d v = new Vector2d(coordinates[i].X, coordinates[i].Y).Transform(matrix);
            System.Numerics.Vector2 point = new((float)v.X, (float)v.Y);
            if (i == 0)
            {
                _builder.PenUp(point);
            }
            else
            {
                _builder.PenDown(point);
            }
        }
    }

    /// <summary>A contour of a text's outline: a ring when it closes, else a line; null when it has no length.</summary>
    private static Geometry? GetGeometry(List<Coordinate> coordinates, GeometryFactory factory)
    {
        if (coordinates.Count < 2)
        {
            return null;
        }

        return coordinates.Count >= 4 && Utils.IsEqual(coordinates[0], coordinates[^1])
            ? factory.CreateLinearRing([.. coordinates])
            : factory.CreateLineString([.. coordinates]);
    }

    /// <summary>The dashes and gaps of a line type, as the painter strokes them; none for a solid line.</summary>
    private static double[] GetDashPattern(CLineType? lineType, bool closed) => lineType switch
    {
        CLineType.Dotted => [10, 10],
        CLineType.Dashed => [10, 30],
        CLineType.LongDashed => [20, 60],
        CLineType.DashSingleDotted => [20, 60, 40, 60],
        CLineType.DashDoubleDotted => [20, 60, 40, 60, 40, 60],
        _ => [],
    };

    /// <summary>The points of an entity, its curves in short lines.</summary>
    private static IEnumerable<Vector2d> GetAllTransformedPoints(CEntity entity) => entity switch
    {
        CPath path => path.AsPositions(),
        Arc arc => arc.GetFlattenPoints(),
        CCircle circle => circle.GetFlattenPoints(),
        _ => [],
    };

    /// <summary>The geometry helpers of the plot.</summary>
    private static class Utils
    {
        public static GeometryFactory GeometryFactory { get; } = new();

        public static Coordinate CreateCoordinates(double x, double y) => new(x, y);

        public static bool IsEqual(Coordinate a, Coordinate b) => a.Equals2D(b, Tolerance);

        /// <summary>A copy of the path to plot, its notches with it.</summary>
        public static CPath ApproximateClipping(CPath path, bool isPicking) => (CPath)path.Clone(isPicking);

        /// <summary>The paths joined end to end, each taken forward unless its entry in isStarts says otherwise.</summary>
        public static CPath Join(List<CPath> paths, List<bool> isStarts, bool isClosed) =>
            CPath.Join(paths, [.. paths.Select((_, i) => i >= isStarts.Count || isStarts[i])], isClosed);

        /// <summary>The notches on the path.</summary>
        public static IEnumerable<CNotch> ProcessNotchEdge(CPath path) => path.GetNotches();
    }
}
