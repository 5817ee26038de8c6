/*
 * Converts a CAD piece into an MkPieceShape for nesting. If the order asks for it, the piece is
 * first enlarged to material size. The outer outline becomes the surface polygon. Grain and mirror
 * lines, notches, drill holes, cut paths, inner cuts, the sew line and text annotations are then
 * gathered from the piece's paths, and empty geometries are dropped. Finally a transform built
 * from the outline's bounds is handed, with the shape, to PieceHelper.SynchronizeMirrors. The
 * helpers are lazy iterators that only read the piece, so their call order does not matter.
 */
namespace Zenretia.Nest.IO;

using Zenretia.CAD.Models;

using Zenretia.Nest.Models;

using NetTopologySuite.Geometries;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;

using static Zenretia.Nest.IO.Convertor;

public class MkPieceShapeBuilder
{
    /// <summary>
    /// 缩放图纸到和订单单一致。
    /// </summary>
    public static MkPieceShape MakePieceShape(CPiece piece)
    {
        // When ScaleToMaterial is false, p is the piece itself.
        CPiece p = (!piece.Order.ScaleToMaterial) ? piece : PieceHelper.EnlargePieceToMaterialSize(piece);
        // If enlargement returns null, the unscaled piece is kept rather than failing.
        piece = (p is null) ? piece : p;
        // Throws NotSupportedException, via GetOuterPolygon, when the piece has no closed outline.
        MkSurface shape = MkSurfaceBuilder.MakeSurface(GetOuterPolygon(piece));
        List<LineSegment> grains = GetGrainLines(piece).ToList();
        List<LineSegment> mirrors = GetMirrorLines(piece).ToList();
        List<MkNotch> notches = MakeNotches(piece).ToList();
        List<MkDrillHole> drills = MakeDrillHoles(piece).ToList();
        // Unlike the other collections, cuts is passed as a deferred query, so its filters run
        // each time it is enumerated.
        IEnumerable<Geometry> cuts
            = from g in from e in piece.Paths.OfType<CPath>()
              where e.Layer.PathType == CPathType.Cut
              select GetGeometry(e)
              where !g.IsEmptyExactly()
              select g;
        List<Geometry> cutting = MakeInternalCuts(piece).ToList(); // 切料线
        List<Geometry> sewlines = MakeSewLines(piece).ToList();
        List<MkAnnotation> annotations = MakeAnnotations(piece).ToList();

        MkPieceShape mk = new MkPieceShape(
            shape, grains, mirrors, notches, drills, cuts, cutting, sewlines, annotations);

        // The transform is derived from the outline's bounds, not from the other features.
        BoundsD bounds = shape.Polygon.GetBounds();
        Vector2d center = bounds.Center();
        Matrix3x2d mtx = Matrix3x2d.Identity;
        // With the translation applied first, a bounds centre of (50,20) sends the point (60,20)
        // to (10,0), and the scale then gives (100,0).
        mtx = (mtx.Then(Matrix3x2d.CreateTranslation(-center.X, -center.Y)));
        mtx = (mtx.Then(Matrix3x2d.CreateScale(10, 10)));
        PieceHelper.SynchronizeMirrors(mk, mtx);
        return mk;
    }

    /// <summary>
    /// Yields at most one segment: the first segment of the grain geometry. Nothing is yielded when
    /// there is no grain or the flattened result is not a LineString.
    /// </summary>
    protected static IEnumerable<LineSegment> GetGrainLines(CPiece piece)
    {
        if (piece.Grain is not null)
        {
            // 2020.8.13 发现存在 flat 线条
            Geometry geom = piece.Grain.ToGeometry();
            // Curved grain geometry is flattened first so that it can be split into straight
            // segments.
            if (!MkSurfaceBuilder.IsFlat(geom))
            {
                geom = MkSurfaceBuilder.Flatten(geom);
            }

            if (geom is LineString line)
            {
                yield return line.ToLineSegments().First();
            }
        }
    }

    protected static IEnumerable<LineSegment> GetMirrorLines(CPiece piece)
    {
        // The MirrorSegment check only gates the output. The segment itself is read from
        // MirrorLine's start and end points.
        if (piece.OuterPath()?.MirrorSegment is CSegment)
        {
            Vector2d a = piece.OuterPath()!.MirrorLine!.Start!.Value;
            Vector2d b = piece.OuterPath()!.MirrorLine!.End!.Value;
            yield return new LineSegment(GetCoordinate(a), GetCoordinate(b));
        }
    }

    protected static IEnumerable<MkNotch> MakeNotches(CPiece piece)
    {
        foreach (CPath path in piece.Paths.OfType<CPath>())
        {
            foreach (CNotch notch in path.Notches)
            {
                yield return MakePointNotch(notch);
            }
        }
    }

    protected static MkNotch MakePointNotch(CNotch notch)
    {
        // Any notch type not listed here maps to Unknown instead of throwing.
        var type = notch.Type switch
        {
            CNotchType.Left => MkNotchType.Left,
            CNotchType.Right => MkNotchType.Right,
            CNotchType.Top => MkNotchType.Top,
            CNotchType.Bottom => MkNotchType.Bottom,
            CNotchType.TopCenter => MkNotchType.TopCenter,
            CNotchType.BottomCenter => MkNotchType.BottomCenter,
            CNotchType.CenterEdge => MkNotchType.CenterEdge,
            _ => MkNotchType.Unknown,
        };

        double x = notch.GetX();
        double y = notch.GetY();
        double length = notch.GetLength();
        return new MkNotch { Type = type, Fix = notch.GetFix(), X = x, Y = y, Length = length };
    }

    protected static IEnumerable<MkDrillHole> MakeDrillHoles(CPiece piece)
    {
        foreach (CDrill hole in piece.Paths.OfType<CDrill>())
        {
            // A null circle gives a hole at the default centre with diameter 0.
            yield return MakeCircle(hole.GetCircle());
        }
    }

    /// <summary>The drill hole at the centre of a drill's circle, of its diameter.</summary>
    protected static MkDrillHole MakeCircle(CCircle? circle) =>
        new(circle?.Center ?? default) { Diameter = 2 * (circle?.Radius ?? 0) };

    /// <summary>
    /// Gathers two kinds of inner cut: punch holes whose first shape element is a circle, and paths
    /// on an InnerCut layer. Any other punch-hole shape is skipped.
    /// </summary>
    protected static IEnumerable<Geometry> MakeInternalCuts(CPiece piece)
    {
        foreach (CEntity item in piece.Paths)
        {
            if (item is CPunchHole holex)
            {
                if (holex.GetShape().ElementAt(0) is not CCircle circle)
                {
                    continue;
                }

                Geometry tmp = circle.ToPath().ToGeometry();
                if (tmp.IsEmptyExactly())
                {
                    continue;
                }

                yield return tmp;
            }
            else if (item is CPath { Layer.PathType: CPathType.InnerCut } path)
            {
                Geometry tmp = path.ToGeometry();
                if (tmp.IsEmptyExactly())
                {
                    continue;
                }

                yield return tmp;
                continue;
            }
        }
    }

    protected static IList<string> MakeLabels(CPiece piece)
    {
        // Values keep this order. Material name appears twice, so a set name yields two labels.
        // Null or whitespace entries are dropped.
        string?[] arr = { piece.Order.PieceName, piece.Order.ScaleToMaterial.ToString(), piece.Order.Material?.Name ?? "", piece.Handle, piece.Order.Quantity.ToString(), piece.Order.Material?.Name, piece.Order.Annotation };
        var labels = new List<string>();
        labels.AddRange(from s in arr where !string.IsNullOrWhiteSpace(s) select s!);
        return labels;
    }

    protected static IEnumerable<Geometry> MakeSewLines(CPiece piece)
    {
        // The sew line is the piece's outer path geometry itself, not a separately stored path.
        if (piece.HasSewLine)
        {
            Geometry line = piece.OuterPath()!.ToGeometry();
            if (!line.IsEmptyExactly())
            {
                yield return line;
            }
        }
    }

    protected static IEnumerable<MkAnnotation> MakeAnnotations(CPiece piece)
    {
        foreach (CEntity e in piece.Paths)
        {
            if (e is CText text)
            {
                yield return MakeAnnotation(text);
            }
        }
    }

    protected static MkAnnotation MakeAnnotation(CText text)
    {
        return new MkAnnotation
        {
            X = text.GetPosition().X,
            Y = text.GetPosition().Y,
            Text = text.GetValue(),
            Scale = text.GetScale(),
            Rotation = text.GetRotation(),
        };
    }

    /// <summary>
    /// Picks the geometry by shape: a straight line becomes a two-point LineString, an open path
    /// becomes a LineString with its arcs broken into points, and a closed path becomes a
    /// LinearRing.
    /// </summary>
    public static Geometry GetGeometry(CPath path)
    {
        if (Connects.IsLine(path))
        {
            return new LineString(
            [
                new Coordinate(path.Start!.Value.X,
                                 path.Start!.Value.Y),
                new Coordinate(path.End!.Value.X,
                                 path.End!.Value.Y),
            ]);
        }
        else if (!Connects.IsPolygon(path))
        {
            return new LineString([.. path.BreakArcsToPoints(10).Select(v => GetCoordinate(v))]);
        }
        else
        {
            // The start point is appended because a LinearRing needs its last coordinate equal to
            // its first.
            return new LinearRing([.. path.BreakArcsToPoints(10).Select(v => GetCoordinate(v)).Append(GetCoordinate(path.Start!.Value))]);
        }
    }

    /// <summary>
    /// Each of three failures throws NotSupportedException: a missing geometry, a geometry that is
    /// not a polygon, or one that does not convert to a LinearRing.
    /// </summary>
    protected static Polygon GetOuterPolygon(CPiece piece)
    {
        _ = piece.Geometry ?? throw new NotSupportedException();
        if (!Connects.IsPolygon(piece.Geometry))
        {
            throw new NotSupportedException();
        }

        if (piece.Geometry.ToGeometry() is not LinearRing outer)
        {
            throw new NotSupportedException();
        }

        return MkSurfaceBuilder.CreatePolygon(outer);
    }
}
