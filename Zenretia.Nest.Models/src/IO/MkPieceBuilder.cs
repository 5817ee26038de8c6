/*
 * Converts CAD pieces, grouped per graded piece, into MkPiece nesting models. MakePieces picks one
 * sample per group, preferring the base size and otherwise taking the first piece, and builds it
 * first. It then builds every other piece in the group with that sample passed in, so each grade
 * factor is measured against it. Each piece is cloned before conversion. MakePieceShape gathers
 * the clone's outline, grain and mirror lines, notches, drills, cuts, sew line and texts into an
 * MkPieceShape, then shifts it so its bounding box starts at the origin.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using Zenretia.CAD.Models;
using Zenretia.Cutting;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Nest.IO;

public class MkPieceBuilder
{
    public static List<MkPiece> MakePieces(List<MkSize> sizes, List<List<CPiece>> piecesList)
    {
        var pieces = new List<MkPiece>();

        // First throws if no size is marked as base; the Single lookups below throw if a piece's
        // size name matches no size or more than one.
        string name = sizes.First(x => x.IsBase).SizeName;

        foreach (List<CPiece> sizePieces in piecesList)
        {
            // First throws on an empty group; a group with no base-size piece uses its first piece
            // as the sample.
            CPiece sizeSample = sizePieces.FirstOrDefault(x => x.Info.SizeName == name) ?? sizePieces.First();
            // The sample gets a null sample of its own and is added before the other sizes, so
            // each group's output starts with its sample.
            MkPiece sizeSam = MakePiece(sizeSample.Clone(false, true, true, true), sizes.Single(x => x.SizeName == sizeSample.Info.SizeName), null);
            pieces.Add(sizeSam);

            // Reference comparison, so only the chosen sample object is skipped; other pieces of
            // the same size are still built.
            foreach (CPiece fm in sizePieces.Where(x => x != sizeSample))
            {
                MkPiece f = MakePiece(fm.Clone(false, true, true, true), sizes.Single(x => x.SizeName == fm.Info.SizeName), sizeSam);
                pieces.Add(f);
            }
        }

        return pieces;
    }

    protected static MkPiece MakePiece(CPiece piece, MkSize size, MkPiece? sample = null)
    {
        MkPieceShape? shape = MakePieceShape(piece);

        MkPiece pieceForm = new(size, shape) { ZenretiaPiece = piece };

        pieceForm.Name = piece.Info.Name;

        pieceForm.Quantity = piece.Info.Quantity;

        pieceForm.CPiece = piece;

        // Pieces without a shape get a grade factor of zero.
        pieceForm.GradeFactor = shape != null ? shape.GetGradeFactor(sample) : 0;

        pieceForm.AllowedRotations = (int)piece.Info.Orientation;

        pieceForm.MirrorPermitted = piece.Info.MirrorPermitted;

        return pieceForm;
    }

    public static MkPieceShape? MakePieceShape(CPiece piece)
    {
        // Pieces with a definition are replaced by their ToOuter result; if that is null, the
        // original piece is kept.
        CPiece? applied = !piece.Info.HasDefinition ? piece : piece.ToOuter();
        piece = applied ?? piece;

        MkSurface surface = new(GetOuterPolygon(piece));
        List<LineSegment> grainLines = [.. GetGrainLines(piece)];
        List<LineSegment> mirrorLines = [.. GetMirrorLines(piece)];
        List<MkNotch> notches = [.. MakeNotches(piece)];
        List<MkDrillHole> drillHoles = [.. MakeDrillHoles(piece)];
        // Left as a deferred query, so the filtering and geometry conversion run whenever
        // MkPieceShape enumerates it, not here.
        IEnumerable<Geometry> internalCuts = piece.Entities.OfType<CPath>().Where(x => x.Layer.Role == CEntityRole.Cutout).Select(GetGeometry).Where(x => !x.IsEmpty);
        List<Geometry> internalCutLines = [.. MakeInternalCuts(piece)];
        List<Geometry> sewLines = [.. MakeSewLines(piece)];
        List<MkAnnotation> annotations = [.. MakeAnnotations(piece)];
        MkPieceShape shape = new(surface, grainLines, mirrorLines, notches, drillHoles, internalCuts, internalCutLines, sewLines, annotations);
        // Translating by the negated bounds minimum moves the outline's lower-left corner to the
        // origin. With a minimum of (12, -5), a point at (30, 10) becomes (18, 15). The scale of 1
        // leaves sizes unchanged.
        BoundsD bounds = surface.Polygon.GetBounds();
        Vector2d p = bounds.Min;
        Matrix3x2d t = Matrix3x2d.Identity;
        t = t * Matrix3x2d.CreateTranslation(-p.X, -p.Y);
        t = t * Matrix3x2d.CreateScale(1, 1);
        shape.Transform(t);
        return shape;
    }

    protected static IEnumerable<LineSegment> GetGrainLines(CPiece piece)
    {
        if (piece.GrainLine == null) yield break;

        Geometry shap = piece.GrainLine.Shape;
        // An invalid grain shape is repaired first. If the result is not a LineString, no grain
        // line is produced; otherwise only its first segment is returned.
        if (!shap.IsValid)
        {
            shap = GeometryFixer.Fix(shap);
        }

        if (shap is not LineString ln) yield break;

        yield return ln.ToSegments().First();
    }

    protected static IEnumerable<LineSegment> GetMirrorLines(CPiece piece)
    {
        CPath? outer = piece.SewLine;
        CSegment? seg = outer?.MirrorSegment;
        // A mirror line exists only when the sew line has a mirror segment. The segment returned
        // spans the start and end of the sew line's MirrorLine.
        if (seg == null) yield break;

        Vector2d? pnt = piece.SewLine.MirrorLine.Start;
        Vector2d start = pnt.Value;
        pnt = piece.SewLine.MirrorLine.End;
        Vector2d end = pnt.Value;

        yield return new LineSegment(start.ToCoordinate(), end.ToCoordinate());
    }

    protected static IEnumerable<MkNotch> MakeNotches(CPiece piece)
    {
        // Collects the notches of every path on the piece, whatever its layer.
        foreach (CPath path in piece.Entities.OfType<CPath>())
        {
            foreach (CNotch notch in path.Notches)
            {
                yield return MakePointNotch(notch);
            }
        }
    }

    protected static MkNotch MakePointNotch(CNotch notch)
    {
        MkNotchType notchType;
        double width = 0, height = 0, depth = 0;
        // CAD notch kinds map one to one; any unlisted kind becomes None. Width, height and depth
        // are copied whatever the type.
        switch (notch.NotchType)
        {
            case CNotchType.Wedge:
                notchType = MkNotchType.Wedge;
                break;
            case CNotchType.ThroatSquare:
                notchType = MkNotchType.ThroatRectangle;
                break;
            case CNotchType.ThroatRound:
                notchType = MkNotchType.ThroatCircle;
                break;
            case CNotchType.Tab:
                notchType = MkNotchType.Tab;
                break;
            case CNotchType.Pocket:
                notchType = MkNotchType.Pocket;
                break;
            case CNotchType.FreeFormShape:
                notchType = MkNotchType.Custom;
                break;
            case CNotchType.Slit:
                notchType = MkNotchType.Slit;
                break;
            default:
                notchType = MkNotchType.None;
                break;
        }

        width = notch.Width;
        height = notch.Height;
        depth = notch.Depth;

        MkNotch mkNotch = new();
        mkNotch.Type = notchType;
        mkNotch.OpenSide = notch.OpenPath;
        mkNotch.Width = width;
        mkNotch.Height = height;
        mkNotch.Depth = depth;
        return mkNotch;
    }

    protected static IEnumerable<MkDrillHole> MakeDrillHoles(CPiece piece)
    {
        IEnumerable<CDrill> drills = piece.Entities.OfType<CDrill>();
        foreach (CDrill drill in drills)
        {
            yield return new MkDrillHole(drill.Position);
        }
    }

    protected static IEnumerable<Geometry> MakeInternalCuts(CPiece piece)
    {
        foreach (CEntity e in piece.Entities)
        {
            if (e is CPunchHole hole)
            {
                // A punch hole counts only when its first shape is a circle, which is converted to
                // a path. Other punch holes are skipped, and the continue keeps them out of the
                // path check below.
                if (hole.Shapes[0] is not CCircle center)
                    continue;
                CPath radius = center.ToPath(default(int?));
                Geometry geo = radius.Shape;

                if (!geo.IsEmpty)
                    yield return geo;

                continue;
            }

            // Ordinary paths count only on the InternalCut layer. Empty geometries are dropped in
            // both branches.
            if (e is CPath path && path.Layer.Role == CEntityRole.InternalCut)
            {
                Geometry lin = path.Shape;

                if (!lin.IsEmpty)
                    yield return lin;
            }
        }
    }

    protected static IList<string> MakeLabels(CPiece piece)
    {
        // HasDefinition and Quantity always produce text, so they always appear. Null or
        // whitespace fields are removed, and the remaining labels keep this order.
        string?[] strs =
        [
            piece.Info.Code,
            piece.Info.HasDefinition.ToString(),
            piece.Info.Material?.Name ?? "",
            piece.Info.Name,
            piece.Info.Quantity.ToString(),
            piece.Info.SizeName,
            piece.Info.Note
        ];
        List<string> list = [];
        list.AddRange(strs.Where(x => !string.IsNullOrWhiteSpace(x))!);
        return list;
    }

    protected static IEnumerable<Geometry> MakeSewLines(CPiece piece)
    {
        // Yields at most one geometry: the sew line, when present and not empty.
        if (!piece.HasSewLine) yield break;

        Geometry geo = piece.SewLine.Shape;

        if (geo.IsEmpty) yield break;

        yield return geo;
    }

    protected static IEnumerable<MkAnnotation> MakeAnnotations(CPiece piece)
    {
        IEnumerable<CText> texts = piece.Entities.OfType<CText>();

        foreach (CText text in texts)
        {
            // Each text entity yields exactly one annotation, in entity order.
            MkAnnotation? note = MakeAnnotation(text);

            yield return note;
        }
    }

    protected static MkAnnotation MakeAnnotation(CText text)
    {
        // Copies the text position and its horizontal and vertical anchor types unchanged.
        MkAnnotation anno = new();
        anno.AnchorX = text.Position.X;
        anno.AnchorY = text.Position.Y;
        anno.Text = text.Text;
        anno.AnchorXType = text.AnchorX;
        anno.AnchorYType = text.AnchorY;
        return anno;
    }

    public static Geometry GetGeometry(CPath path)
    {
        // A straight path becomes a two-point LineString built from its start and end.
        if (path.IsLine)
        {
            return new LineString([new Coordinate(path.Start.Value.X, path.Start.Value.Y), new Coordinate(path.End.Value.X, path.End.Value.Y)]);
        }

        if (!path.Closed)
        {
            // An open path becomes a LineString over the vertices that Vertices returns for the
            // argument 1.
            return new LineString([.. path.Vertices(1).Select(x => x.ToCoordinate())]);
        }

        // A closed path appends its start point after the vertices as the final coordinate. For
        // example, vertices A, B, C with start A become A, B, C, A, which forms a LinearRing.
        IEnumerable<Vector2d> corners = path.Vertices(1);
        IEnumerable<Coordinate> pnts = corners.Select(x => x.ToCoordinate());
        Vector2d? sta = path.Start;
        IEnumerable<Coordinate> vals = pnts.Append(sta.Value.ToCoordinate());
        return new LinearRing([.. vals]);
    }

    protected static Polygon GetOuterPolygon(CPiece piece)
    {
        // A piece with no outer path, an open outer path, or an outer shape that is not a
        // LinearRing throws NotSupportedException. The whole MakePieces call fails in that case.
        if (piece.Outer == null)
        {
            throw new NotSupportedException();
        }

        if (!piece.Outer.Closed)
        {
            throw new NotSupportedException();
        }

        if (piece.Outer.Shape is not LinearRing sh)
        {
            throw new NotSupportedException();
        }

        return new Polygon(sh);
    }
}
