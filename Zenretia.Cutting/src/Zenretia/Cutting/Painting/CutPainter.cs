/*
 * Paints a cut layout onto a SkiaSharp canvas, with each Draw method reading one part of a
 * CutCache (the root's points and blocks, the per-block cut lines, move lines, outline paths) and
 * stroking or filling it in its own color. Positions go through ToPixel, while marker sizes, dash
 * lengths and font size are given in layout units and converted by the Unit property, so changing
 * Unit resizes markers without moving them. The methods share only the color fields and Unit, so
 * they can be called in any order, and later calls paint over earlier ones.
 */
using NetTopologySuite.Geometries;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Zenretia.Cutting.Playing;

namespace Zenretia.Cutting.Painting;

public class CutPainter
{
    readonly SKColor dashNormal = SKColors.GreenYellow.WithAlpha(67);
    readonly SKColor dash = SKColors.GreenYellow;
    readonly SKColor drill = SKColors.Black;
    readonly SKColor move = SKColors.Blue;
    readonly SKColor pointer = SKColors.Black;
    readonly SKColor selectCmd = SKColors.Blue;
    readonly SKColor gray = SKColors.Gray;
    readonly SKColor red = SKColors.Red;
    readonly SKColor green = SKColors.Green;
    public CutUnit Unit { get; set; } = CutUnits.Default;
    CutRoot CutRoot(CutCache cache) => cache.Root;

    public void DrawPoints(SKCanvas canvas, CutCache cache)
    {
        var w = canvas.StrokeWidth(2);
        // The marker radius is half a layout unit, converted to pixels through Unit.
        var d = (float)Unit.ToPixel(0.5f);
        using var paint = new SKPaint() { Color = gray, StrokeWidth = w };
        foreach (var point in CutRoot(cache).GetPoints())
        {
            canvas.DrawCircle(point.ToPixel(), d, paint);
        }
    }

    public void DrawCut(SKCanvas canvas, CutCache cache)
    {
        var w = canvas.StrokeWidth(2);
        using var paint = new SKPaint() { Color = drill, StrokeWidth = w };
        // The keys of BlockCuts are ignored. Each value holds line geometries, and Polygon mode
        // joins consecutive coordinates into an open polyline without closing it.
        foreach (var (_, value) in cache.BlockCuts)
        {
            foreach (var item in value)
            {
                var ps = item.Coordinates.Select(x => x.ToPixel()).ToArray();
                canvas.DrawPoints(SKPointMode.Polygon, ps, paint);
            }
        }
    }

    public void DrawDrill(SKCanvas canvas, CutCache cache)
    {
        var w = canvas.StrokeWidth(2);
        using var paint = new SKPaint() { Color = pointer, StrokeWidth = w };
        var r = (float)Unit.ToPixel(0.5f);

        foreach (var drill in CutRoot(cache).Blocks<CutDrillBlock>())
        {
            // Only the first point of a drill block is used, and First throws if the block has no
            // points.
            var center = drill.GetPoints().First().ToPixel();
            // The circle's radius is 2r, one full layout unit, and the two cross arms reach r on
            // each side of the center.
            canvas.DrawCircle(
                center,
                r * 2,
                paint);
            canvas.DrawLine(
                center.X - r, center.Y,
                center.X + r, center.Y,
                paint);
            canvas.DrawLine(
                center.X, center.Y - r,
                center.X, center.Y + r,
                paint);
        }
    }

    public void DrawMove(SKCanvas canvas, CutCache cache)
    {
        canvas.StrokeWidth(1);
        var d = (float)Unit.ToPixel(0.5f);
        // Dash and gap both have length d, half a layout unit, and the dash starts at phase 0.
        using var effect = SKPathEffect.CreateDash([d, d], 0);
        var w = canvas.StrokeWidth(2);
        using var paint = new SKPaint() { Color = selectCmd, StrokeWidth = w, PathEffect = effect };
        foreach (var item in cache.Moves)
        {
            var ps = item.Coordinates.Select(x => x.ToPixel()).ToArray();
            canvas.DrawPoints(SKPointMode.Polygon, ps, paint);
        }
    }

    public void DrawPieceFill(SKCanvas canvas, CutCache cache, IEnumerable<CutPiece> pieces, IEnumerable<CutPiece> selections)
    {
        // These paints keep the default fill style, so outlines are filled. Selected pieces get
        // the opaque color and the others the same color at alpha 67.
        using var paintShape = new SKPaint() { Color = dashNormal, StrokeWidth = 0 };
        using var paintShapeSelect = new SKPaint() { Color = dash, StrokeWidth = 0 };
        foreach (var p in pieces)
        {
            // Pieces with no cached outline, or with an empty one, are skipped rather than drawn.
            if (!cache.OutlinePaths.TryGetValue(p, out var path))
                continue;
            if (path.IsEmpty)
                continue;
            var paint = (selections.Contains(p)) ? paintShapeSelect : paintShape;
            canvas.DrawPath(path, paint);
        }
    }

    public void DrawStartDirection(SKCanvas canvas, CutCache cache, IEnumerable<CutPiece> pieces)
    {
        var r = (float)Unit.ToPixel(0.5f);
        var w = canvas.StrokeWidth(4);
        var l = (float)Unit.ToPixel(1.0f);
        using var paint = new SKPaint() { Color = red, StrokeWidth = w };
        using var paint2 = new SKPaint() { Color = red, StrokeWidth = 0 };
        // Each cut line across all blocks gets a start marker: a dot on its first coordinate and
        // an arrow one layout unit long pointing toward the second. Each line needs at least two
        // coordinates. For example, a line (0,0)→(3,4) gives the direction (0.6, 0.8) scaled by l.
        foreach (var line in cache.BlockCuts.Values.SelectMany(x => x))
        {
            var p1 = line.Coordinates[0].ToPixel();
            var dir = SKPoint.Normalize(line.Coordinates[1].ToPixel() - p1).Scale(l);
            var p2 = p1 + dir;
            canvas.DrawLine(p1, p2, paint);
            canvas.DrawCircle(p1, r * 1, paint2);
            canvas.DrawArrow(p2, dir, r, paint);
        }
    }

    public void DrawPieceOrder(SKCanvas canvas, CutCache cache, IEnumerable<CutPiece> pieces)
    {
        var a = SKTextAlign.Center;
        var s = (float)Unit.ToPixel(0.4f);
        using var f = new SKFont(SKTypeface.Default, s, 1, 0);
        using var paint2 = new SKPaint() { Color = green, StrokeWidth = 0 };
        foreach (var piece in CutRoot(cache).Pieces())
        {
            var bound = piece.GetPoints().BoundsD();
            var center = bound.Center().ToPixel();
            var i = piece.Sequence();
            var s1 = i.ToString();
            f.MeasureText(s1, out SKRect b1);
            // Top and Bottom are measured from the baseline, so subtracting their mean centers the
            // glyphs vertically. For example, Top −10 and Bottom 2 put the baseline at center.Y +
            // 4.
            var top = center.Y - (b1.Top + b1.Bottom) / 2;
            using (var _ = new SKAutoCanvasRestore(canvas))
            {
                // Mirroring about center.Y keeps the label's row in place while flipping the
                // glyphs. The auto-restore removes the matrix again after each label, so it does
                // not pile up.
                var m = SKMatrix.CreateScale(1, -1, 0, center.Y);
                canvas.Concat(ref m);
                canvas.DrawText(s1, center.X, top, a, f, paint2);
            }
        }
    }

    public void DrawLabel(SKCanvas canvas, CutCache cache)
    {
        var w = canvas.StrokeWidth(3);
        using var paint = new SKPaint() { Color = green, StrokeWidth = 0 };
        using var paint3 = new SKPaint() { Color = green, StrokeWidth = 0 };
        foreach (var label in CutRoot(cache).Blocks<CutLabelBlock>())
        {
            var points = label.GetPoints().Select(x => x.ToPixel()).ToArray();
            // Stroke width 0 draws the label outline as a hairline.
            canvas.DrawPoints(SKPointMode.Polygon, points, paint3);
        }
    }

    public void DrawSelectedItem(SKCanvas canvas, CutCache cache, CutItem item)
    {
        var w = canvas.StrokeWidth(4);
        var r = (float)Unit.ToPixel(0.5f);
        using var paint = new SKPaint() { Color = red.WithAlpha(68), StrokeWidth = w };
        using var paintCmd = new SKPaint() { Color = SKColors.Blue.WithAlpha(68), StrokeWidth = w };
        // A switch takes the first matching case, so the knife-block case must stay ahead of the
        // general CutBlock case for knife blocks to be drawn in red. A command without a point
        // falls through to the later cases.
        switch (item)
        {
            case CutCmd cmd when cmd.Point() is CutPoint v:
                canvas.DrawCircle(v.ToPixel(), r, paint);
                break;
            case CutKnifeBlock value:
                {
                    var points = value.GetPoints().ToList().Select(x => x.ToPixel()).ToArray();
                    canvas.DrawPoints(SKPointMode.Polygon, points, paint);
                }
                break;
            case CutBlock value:
                {
                    var points = value.GetPoints().ToList().Select(x => x.ToPixel()).ToArray();
                    canvas.DrawPoints(SKPointMode.Polygon, points, paintCmd);
                    break;
                }
            default:
                break;
        }
    }

    public void DrawDebug(SKCanvas canvas, CutCache cache) { }

    public void DrawKnives(SKCanvas canvas, CutCache cache)
    {
        // This uses the same geometry as DrawCut, drawn wider and in translucent red to highlight
        // the knife path.
        var w = canvas.StrokeWidth(8);
        using var paint = new SKPaint() { Color = red.WithAlpha(68), StrokeWidth = w };
        foreach (var (_, value) in cache.BlockCuts)
        {
            foreach (var item in value)
            {
                var ps = item.Coordinates.Select(x => x.ToPixel()).ToArray();
                canvas.DrawPoints(SKPointMode.Polygon, ps, paint);
            }
        }
    }

    public void DrawFrame(SKCanvas canvas, CutCache cache, System.Collections.Generic.IList<CutFrame> nodes, double frameLength)
    {
        // A frame length of 0 draws nothing.
        if (frameLength == 0)
            return;
        var w = canvas.StrokeWidth(4);
        using var paint = new SKPaint() { Color = red.WithAlpha(68), StrokeWidth = w };
        using var paint2 = new SKPaint() { Color = SKColors.Blue, StrokeWidth = w };
        using var path1 = new SKPath();
        using var path2 = new SKPath();
        var point = new SKPoint(0, 0);
        path1.MoveTo(point);
        path2.MoveTo(point);
        // The nodes are taken in list order, limited to those whose Left is within frameLength.
        // path1 collects the segment into each start node, drawn blue, and path2 collects each run
        // from a start node through the following nodes, drawn translucent red. Both paths begin
        // at the origin. For example, nodes S1, A, B, S2, C give path1 origin→S1 and B→S2, and
        // path2 S1→A→B and S2→C.
        foreach (var p in nodes.Where(x => x.Left <= frameLength))
        {
            var pp = p.From().ToPixel();
            if (p.IsStart())
            {
                path2.MoveTo(pp);
                path1.LineTo(pp);
            }
            else
            {
                path2.LineTo(pp);
                path1.MoveTo(pp);
            }
        }
        canvas.DrawPath(path1, paint2);
        canvas.DrawPath(path2, paint);
    }
}
