using System.Linq;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Nesting;

public class NestSource(Zenretia.Nest.Models.MkMarker marker) : Zenretia.Nesting.INestSource
{
    public static double CurveTolerance { get; set; } = 3.0;

    public Zenretia.Nest.Models.MkMarker Marker { get; } = marker
        ?? throw new System.ArgumentNullException(nameof(marker));

    public Zenretia.Nesting.NestShape CreateBinShape64(long markerID)
    {
        var sheetW = System.Math.Max(Marker.Width, Zenretia.Nest.Models.MkSheet.Default.Width);
        var margin = Marker.Margin;
        var sheetL = Marker.Length;
        var rect = new Clipper2Lib.RectD(
            margin * MkPart.ExactScale,
            margin * MkPart.ExactScale,
            (sheetL - margin) * MkPart.ExactScale,
            (sheetW - margin) * MkPart.ExactScale
        );
        return new Zenretia.Nesting.NestShape(
            Clipper2Lib.Clipper.Path64(new Clipper2Lib.PathD(rect.AsPath())),
            isSheet: true
        );
    }

    public Zenretia.Nesting.NestShape CreateShape64(Zenretia.Nesting.ShapeKey key)
    {
        var part = Marker.Parts.First(_ => _.IsEnabled && _.Shape.ID == key.Uid);
        return new Zenretia.Nesting.NestShape(this.PartToPath64(part,
            key.Flip,
            key.Buffer,
            key.Rot
        ), isSheet: false);
    }

    private Clipper2Lib.Path64 PartToPath64(
        Zenretia.Nest.Models.MkPart part,
        bool isMirrored,
        double expansionAmount,
        double tolerance
    )
    {
        if (expansionAmount < 0.0)
            throw new System.ArgumentException("The expansion amount must be nonnegative");
        var m = Zenretia.Nesting.Utilities.CoreUtilities.CreateTransformation(part, isMirrored, expansionAmount, tolerance);
        var polygon = part.Shape.Surface.Polygon;
        var fixedGeometry = NetTopologySuite.Geometries.Utilities.GeometryFixer.Fix(polygon, true);
        if (fixedGeometry is NetTopologySuite.Geometries.Polygon fixedPolygon)
        {
            polygon = fixedPolygon;
        }
        else
        {
            if (fixedGeometry is not NetTopologySuite.Geometries.MultiPolygon multiPolygon)
                throw new System.InvalidOperationException(
                    string.Format("Unexpected geometry type {0}", fixedGeometry?.GetType().Name));
            polygon = multiPolygon.Geometries
                .Cast<NetTopologySuite.Geometries.Polygon>()
                .MaxBy(static g => g.Area)!;
        }
        if (polygon.Holes.Length > 0)
            polygon = new NetTopologySuite.Geometries.Polygon(polygon.Shell);
        var rawCoords = polygon.ExteriorRing.Coordinates;
        var path = Clipper2Lib.Clipper.Path64(new Clipper2Lib.PathD(
            rawCoords
                .Select(tk => new Zenretia.Numerics.Vector2d(tk.X, tk.Y))
                .Select(va =>
                {
                    var to = Zenretia.Numerics.Vector2d.Transform(va, m);
                    return new Clipper2Lib.PointD(to.X, to.Y);
                })
                .ToArray()
        ));
        var paths = new Clipper2Lib.Paths64();
        paths.Add(path);
        var normalized = Clipper2Lib.Clipper.Union(paths, Clipper2Lib.FillRule.NonZero);
        var mainNormalized = normalized.MaxBy(static q => System.Math.Abs(Clipper2Lib.Clipper.Area(q)))!;
        var simplified = EnsureMinimumVertices(mainNormalized, CurveTolerance * 0.5);
        var padded = new Clipper2Lib.Paths64();
        padded.Add(simplified);
        padded.Add(mainNormalized);
        var paddedUnion = Clipper2Lib.Clipper.Union(padded, Clipper2Lib.FillRule.NonZero);
        var mainPadded = paddedUnion.MaxBy(static q => System.Math.Abs(Clipper2Lib.Clipper.Area(q)))!;
        if (expansionAmount > 0.0)
        {
            var offset = Zenretia.Nesting.Utilities.CoreUtilities.CreateOffset(expansionAmount);
            var outset1 = new Clipper2Lib.Paths64();
            outset1.Add(mainPadded);
            var outsetted1 = Clipper2Lib.Clipper.InflatePaths(outset1, offset,
                Clipper2Lib.JoinType.Square, Clipper2Lib.EndType.Polygon, 2.0, 0.0);
            var mainOutsetted1 = outsetted1.MaxBy(static q => System.Math.Abs(Clipper2Lib.Clipper.Area(q)))!;
            mainPadded = Clipper2Lib.Clipper.Path64(
                Clipper2Lib.Clipper.SimplifyPath(Clipper2Lib.Clipper.PathD(mainOutsetted1), 0.25, true)
            );
        }
        mainNormalized = mainPadded;
        mainNormalized = Zenretia.Nesting.Utilities.CoreUtilities.NormalizePath(
            path: mainNormalized, ccw: true
        );
        var paths1 = new Clipper2Lib.Paths64();
        paths1.Add(mainNormalized);
        var normalized1 = Clipper2Lib.Clipper.Union(paths1, Clipper2Lib.FillRule.NonZero);
        mainNormalized = normalized1.MaxBy(static q => Clipper2Lib.Clipper.Area(q))!;
        var outset2 = new Clipper2Lib.Paths64();
        outset2.Add(mainNormalized);
        var outsetted2 = Clipper2Lib.Clipper.InflatePaths(outset2, 0.0,
            Clipper2Lib.JoinType.Miter, Clipper2Lib.EndType.Polygon, 2.0, 0.0);
        mainNormalized = outsetted2.MaxBy(static q => System.Math.Abs(Clipper2Lib.Clipper.Area(q)))!;
        if (!Clipper2Lib.Clipper.IsPositive(mainNormalized))
            mainNormalized = Clipper2Lib.Clipper.ReversePath(mainNormalized);
        return mainNormalized;
    }

    private static Clipper2Lib.Path64 EnsureMinimumVertices(
        Clipper2Lib.Path64 p,
        double delta
    )
    {
        var simplified = Clipper2Lib.Clipper.SimplifyPath(p, delta, true);
        if (simplified.Count < 3 || simplified.Count >= p.Count)
            return p;
        var kept = new System.Collections.Generic.List<int>(simplified.Count);
        var prevOuterIdx = p.IndexOf(simplified[0]);
        if (prevOuterIdx < 0)
            return p;
        kept.Add(prevOuterIdx);
        for (var i = 1; i < simplified.Count; i++)
        {
            var found = false;
            for (var j = 1; j <= p.Count; j++)
            {
                var curr = (prevOuterIdx + j) % p.Count;
                if (p[curr] == simplified[i])
                {
                    prevOuterIdx = curr;
                    kept.Add(curr);
                    found = true;
                    break;
                }
            }
            if (!found)
                return p;
        }
        var count = simplified.Count;
        var distances = new double[count];
        var anyIntruding = false;
        for (var i = 0; i < count; i++)
        {
            var startIdx = kept[i];
            var endIdx = kept[(i + 1) % count];
            var lineA = p[startIdx];
            var lineB = p[endIdx];
            double dirX = lineB.X - lineA.X;
            double dirY = lineB.Y - lineA.Y;
            var len = System.Math.Sqrt(dirX * dirX + dirY * dirY);
            if (len <= 0.0)
                continue;
            var maxDist = 0.0;
            for (var k = (startIdx + 1) % p.Count; k != endIdx; k = (k + 1) % p.Count)
            {
                var dist = -(dirX * (p[k].Y - lineA.Y) - dirY * (p[k].X - lineA.X)) / len;
                if (dist > maxDist)
                    maxDist = dist;
            }
            if (maxDist > 0.0)
            {
                distances[i] = maxDist + 1.0;
                anyIntruding = true;
            }
        }
        if (!anyIntruding)
            return simplified;
        var kept2 = new Clipper2Lib.Path64(count);
        for (var i = 0; i < count; i++)
        {
            var prev = (i - 1 + count) % count;
            var prevStart = simplified[prev];
            var corner = simplified[i];
            var next = simplified[(i + 1) % count];
            var prevDist = distances[prev];
            var nextDist = distances[i];
            if (prevDist <= 0.0 && nextDist <= 0.0)
            {
                kept2.Add(corner);
                continue;
            }
            double dir1X = corner.X - prevStart.X;
            double dir1Y = corner.Y - prevStart.Y;
            var len1 = System.Math.Sqrt(dir1X * dir1X + dir1Y * dir1Y);
            if (len1 <= 0.0)
            {
                kept2.Add(corner);
                continue;
            }
            double dir2X = next.X - corner.X;
            double dir2Y = next.Y - corner.Y;
            var len2 = System.Math.Sqrt(dir2X * dir2X + dir2Y * dir2Y);
            if (len2 <= 0.0)
            {
                kept2.Add(corner);
                continue;
            }
            var normal1X = dir1Y / len1;
            var normal1Y = -dir1X / len1;
            var normal2X = dir2Y / len2;
            var normal2Y = -dir2X / len2;
            var line1X = prevStart.X + normal1X * prevDist;
            var line1Y = prevStart.Y + normal1Y * prevDist;
            var line2X = corner.X + normal2X * nextDist;
            var line2Y = corner.Y + normal2Y * nextDist;
            var cross = dir1X * dir2Y - dir1Y * dir2X;
            double newX, newY;
            if (System.Math.Abs(cross) < 1e-9 * len1 * len2)
            {
                var maxDist = System.Math.Max(prevDist, nextDist);
                var bisectorX = normal1X + normal2X;
                var bisectorY = normal1Y + normal2Y;
                var bisectorLen = System.Math.Sqrt(bisectorX * bisectorX + bisectorY * bisectorY);
                if (bisectorLen <= 0.0)
                {
                    kept2.Add(corner);
                    continue;
                }
                newX = corner.X + bisectorX / bisectorLen * maxDist;
                newY = corner.Y + bisectorY / bisectorLen * maxDist;
            }
            else
            {
                var t = ((line2X - line1X) * dir2Y - (line2Y - line1Y) * dir2X) / cross;
                newX = line1X + dir1X * t;
                newY = line1Y + dir1Y * t;
            }
            var dx = newX - corner.X;
            var dy = newY - corner.Y;
            var limit = 2.0 * System.Math.Max(System.Math.Max(prevDist, nextDist), 1.0);
            if (dx * dx + dy * dy > limit * limit)
            {
                kept2.Add(new Clipper2Lib.Point64(
                    (long)System.Math.Round(corner.X + normal1X * prevDist),
                    (long)System.Math.Round(corner.Y + normal1Y * prevDist)));
                kept2.Add(new Clipper2Lib.Point64(
                    (long)System.Math.Round(corner.X + normal2X * nextDist),
                    (long)System.Math.Round(corner.Y + normal2Y * nextDist)));
            }
            else
            {
                kept2.Add(new Clipper2Lib.Point64(
                    (long)System.Math.Round(newX),
                    (long)System.Math.Round(newY)));
            }
        }
        var union = new Clipper2Lib.Paths64();
        union.Add(kept2);
        var result = Clipper2Lib.Clipper.Union(union, Clipper2Lib.FillRule.NonZero);
        var mainResult = result.MaxBy(static q => System.Math.Abs(Clipper2Lib.Clipper.Area(q)));
        if (mainResult is null || mainResult.Count <= 2)
            return p;
        return mainResult;
    }
}
