using System.Numerics;
using SkiaSharp;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

[Serializable]
public struct BoundsD : IEquatable<BoundsD>
{
    public static readonly BoundsD Empty = CreateEmpty();

    double minX, minY;
    double maxX, maxY;

    static BoundsD CreateEmpty()
    {
        var bounds = default(BoundsD);
        bounds.SetEmpty();
        return bounds;
    }

    public readonly bool IsEmpty => minX is >= double.MaxValue
        || minY is >= double.MaxValue
        || maxX is <= double.MinValue
        || maxY is <= double.MinValue;
    public void SetEmpty()
    {
        minX = double.MaxValue;
        minY = double.MaxValue;
        maxX = double.MinValue;
        maxY = double.MinValue;
    }

    public BoundsD(double x, double y)
    {
        minX = maxX = x;
        minY = maxY = y;
    }

    public BoundsD(Vector2d v)
    {
        minX = maxX = v.X;
        minY = maxY = v.Y;
    }

    public BoundsD(Vector2d v1, Vector2d v2)
    {
        minX = double.Min(v1.X, v2.X);
        maxX = double.Max(v1.X, v2.X);
        minY = double.Min(v1.Y, v2.Y);
        maxY = double.Max(v1.Y, v2.Y);
    }

    public BoundsD(double minX, double minY, double maxX, double maxY)
    {
        this.minX = minX;
        this.minY = minY;
        this.maxX = maxX;
        this.maxY = maxY;
    }

    public readonly double MinX => minX;
    public readonly double MinY => minY;
    public readonly double MaxX => maxX;
    public readonly double MaxY => maxY;
    public readonly double MidX => (minX + maxX) * 0.5;
    public readonly double MidY => (minY + maxY) * 0.5;
    public readonly double Width => maxX - minX;
    public readonly double Height => maxY - minY;
    public readonly double Length => double.Sqrt(((MaxX - MinX) * (MaxX - MinX)) + ((MaxY - MinY) * (MaxY - MinY)));
    public readonly Vector2d Min => new(minX, minY);
    public readonly Vector2d Max => new(maxX, maxY);
    public readonly Vector2d Mid => new(MidX, MidY);
    public readonly Vector2d TopLeft => new(minX, maxY);
    public readonly Vector2d TopRight => new(maxX, maxY);
    public readonly Vector2d BottomLeft => new(minX, minY);
    public readonly Vector2d BottomRight => new(maxX, minY);

    // Names that callers use in screen terms (y grows downward, as SKRect).
    public readonly double Left => minX;
    public readonly double Top => minY;
    public readonly double Right => maxX;
    public readonly double Bottom => maxY;
    public readonly double CenterY => MidY;
    public readonly double HSize => Width;
    public readonly double VSize => Height;
    public readonly Vector2d Size => new(Width, Height);
    public readonly Vector2d MinPoint => Min;
    public readonly Vector2d Origin() => Min;
    public readonly Vector2d LeftBottom() => new(minX, maxY);

    public Vector2d[] Corners()
    {
        var vecs = new Vector2d[4];
        vecs[0] = new(minX, minY);
        vecs[1] = new(minX, maxY);
        vecs[2] = new(maxX, maxY);
        vecs[3] = new(maxX, minY);
        return vecs;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public Vector2d Center() => new((minX + maxX) * 0.5, (minY + maxY) * 0.5);

    public void Union(double x, double y)
    {
        minX = double.Min(minX, x);
        maxX = double.Max(maxX, x);
        minY = double.Min(minY, y);
        maxY = double.Max(maxY, y);
    }
    public void Union(Vector2d v) => Union(v.X, v.Y);
    public void Update(Vector2d v) => Union(v);
    public void AddPoint(Vector2d v) => Union(v);
    public void Expand(BoundsD b) => Union(b);
    public readonly BoundsD Expand(double d) => Margin(d);
    public readonly BoundsD Inflate(double d) => Margin(d);
    public static BoundsD Union(IEnumerable<BoundsD> items) => GetBounds(items);
    public static BoundsD Union(BoundsD b, Vector2d v) { b.Union(v); return b; }
    public static BoundsD Union(BoundsD a, BoundsD b) { a.Union(b); return a; }

    public void Union(BoundsD b)
    {
        if (!double.IsNaN(b.minX)) minX = double.Min(minX, b.minX);
        if (!double.IsNaN(b.minY)) minY = double.Min(minY, b.minY);
        if (!double.IsNaN(b.maxX)) maxX = double.Max(maxX, b.maxX);
        if (!double.IsNaN(b.maxY)) maxY = double.Max(maxY, b.maxY);
    }

    public void Union(double margin)
    {
        minX -= margin;
        maxX += margin;
        minY -= margin;
        maxY += margin;
    }

    public bool Contains(Vector2d point)
    {
        if (IsEmpty) return false;
        if (point.X < minX) return false;
        if (point.X > maxX) return false;
        if (point.Y < minY) return false;
        if (point.Y > maxY) return false;
        return true;
    }

    public bool Contains(BoundsD bounds)
    {
        if (IsEmpty || bounds.IsEmpty) return false;
        if (bounds.minX < minX) return false;
        if (bounds.maxX > maxX) return false;
        if (bounds.minY < minY) return false;
        if (bounds.maxY > maxY) return false;
        return true;
    }

    public bool Equals(BoundsD other) =>
           minX == other.minX
        && minY == other.minY
        && maxX == other.maxX
        && maxY == other.maxY;

    public override bool Equals(object? obj)
    {
        if (obj is BoundsD other)
            return Equals(other);
        return false;
    }

    public static bool operator ==(BoundsD a, BoundsD b) => a.Equals(b);
    public static bool operator !=(BoundsD a, BoundsD b) => !a.Equals(b);
    public override int GetHashCode() => HashCode.Combine(minX, minY, maxX, maxY);

    public readonly BoundsD Transform(Matrix3x2d matrix) => Transform(this, matrix);

    public static BoundsD Transform(BoundsD bounds, Matrix3x2d matrix)
    {
        var corners = bounds.Corners();
        var transformed = BoundsD.Empty;

        for (int i = 0; i < corners.Length; i++)
        {
            var corner = corners[i];
            var mapped = corner.Transform(matrix);
            transformed.Union(mapped);
        }

        return transformed;
    }

    public double Area() => Width * Height;

    public readonly bool IsNaN() => double.IsNaN(minX) || double.IsNaN(minY) || double.IsNaN(maxX) || double.IsNaN(maxY);

    /// <summary>
    /// Distance from the point to the nearest point of the bounds; 0 inside.
    /// </summary>
    public readonly double Distance(Vector2d v)
    {
        var dx = double.Max(double.Max(minX - v.X, v.X - maxX), 0);
        var dy = double.Max(double.Max(minY - v.Y, v.Y - maxY), 0);
        return double.Sqrt(dx * dx + dy * dy);
    }
    public readonly double DistanceTo(Vector2d v) => Distance(v);
    public readonly double DistanceToPoint(Vector2d v) => Distance(v);
    public readonly bool Contains(Vector2d point, double tol) => Margin(tol).Contains(point);

    public static SKRect ToSKRect(BoundsD b) => new((float)b.minX, (float)b.minY, (float)b.maxX, (float)b.maxY);

    public override string ToString() => $"({minX}, {minY}) - ({maxX}, {maxY})";

    // ===== STATIC FACTORIES =====
    public static BoundsD Rect(double x, double y, double width, double height) =>
        new(x, y, x + width, y + height);

    public static BoundsD Point(double x, double y) => new(x, y);
    public static BoundsD Point(Vector2d v) => new(v);
    public static BoundsD Points(Vector2d v0, Vector2d v1) => new(v0, v1);

    public static BoundsD Points(IEnumerable<Vector2d> points)
    {
        var bb = Empty;
        foreach (var point in points) bb.Union(point);
        return bb;
    }

    public static BoundsD Points(IEnumerable<(double X, double Y)> list)
    {
        var bb = Empty;
        foreach (var (X, Y) in list) bb.Union(X, Y);
        return bb;
    }

    public static BoundsD GetBounds(IEnumerable<BoundsD> items)
    {
        var bounds = Empty;
        foreach (var item in items)
            bounds.Union(item);
        return bounds;
    }

    public static BoundsD Line(double x1, double y1, double x2, double y2)
    {
        var b = new BoundsD(x1, y1);
        b.Union(x2, y2);
        return b;
    }

    public static BoundsD Line(Vector2d start, Vector2d end)
    {
        return Line(start.X, start.Y, end.X, end.Y);
    }

    public static BoundsD Circle(double x, double y, double r) =>
        new(new Vector2d(x - r, y - r), new Vector2d(x + r, y + r));
    public static BoundsD Bitmap(double x, double y, double w, double h, double a)
    {
        var angle = a.ToRadian();
        var p0 = new Vector2d(x, y);
        var p1 = p0.Advance(new(w, h), angle);
        var p2 = p0.Advance(new(0.0, h), angle);
        var p3 = p0.Advance(new(w, 0.0), angle);

        var verts = new Vector2d[4];
        verts[0] = p0;
        verts[1] = p1;
        verts[2] = p2;
        verts[3] = p3;

        return Points(verts);
    }

    public static BoundsD Circle(Vector2d v, double r) => Circle(v.X, v.Y, r);
    public static BoundsD Circumscribe(Vector2d v, double r) => Circle(v.X, v.Y, r);
    public static BoundsD From(Vector2d v0, Vector2d v1) => Points(v0, v1);
    public static BoundsD FromRect(double x, double y, double width, double height) => Rect(x, y, width, height);
    public static BoundsD FromArc(Vector2d c, Vector2d s, Vector2d e, bool ccw, bool isCenter = true) => Arc(c, s, e, ccw, isCenter);
    public static BoundsD GetBounds(Vector2d s, Vector2d c, Vector2d e, bool isClockwise, bool isCenter = true) => Arc(c, s, e, !isClockwise, isCenter);

    public static BoundsD Arc(Vector2d c, Vector2d s, Vector2d e, bool ccw, bool isCenter = true)
    {
        var points = new List<Vector2d>(3)
        {
            c,
            s,
            e
        };

        if (!isCenter)
        {
            points = new List<Vector2d>(2)
            {
                s,
                e
            };
        }

        var d = s - c;
        var r = d.Length;

        var quads = new Vector2d[]
        {
            new(c.X + r, c.Y),
            new(c.X,     c.Y + r),
            new(c.X - r, c.Y),
            new(c.X,     c.Y - r)
        };

        double startAngle = AngleNormalizer.Normalize((s - c).ToAngle());
        double endAngle = AngleNormalizer.Normalize((e - c).ToAngle());

        if (ccw)
        {
            var sweep = SweepAngleOps.Sweep(startAngle, endAngle, true);
            for (int i = 0; i < quads.Length; i++)
            {
                double angle = AngleNormalizer.Normalize((quads[i] - c).ToAngle());
                if (SweepAngleOps.Sweep(startAngle, angle, true) <= sweep)
                    points.Add(quads[i]);
            }
        }
        else
        {
            var sweep = double.Abs(SweepAngleOps.Sweep(startAngle, endAngle, ccw));
            for (int i = 0; i < quads.Length; i++)
            {
                double angle = AngleNormalizer.Normalize((quads[i] - c).ToAngle());
                if (double.Abs(SweepAngleOps.Sweep(startAngle, angle, ccw)) <= sweep)
                    points.Add(quads[i]);
            }
        }

        return Points(points);
    }

    public static BoundsD Position(Vector2d v, double? tol = null)
    {
        tol ??= 0.001;
        return new(v.X - tol.Value, v.Y - tol.Value, v.X + tol.Value, v.Y + tol.Value);
    }

    public static BoundsD Snap(Vector2d v, double tol) =>
        new(v.X - tol, v.Y - tol, v.X + tol, v.Y + tol);

    public static BoundsD MinMax(double minX, double minY, double maxX, double maxY)
    {
        if (minX > maxX) throw new ArgumentOutOfRangeException("");
        if (minY > maxY) throw new ArgumentOutOfRangeException("");
        return new(minX, minY, maxX, maxY);
    }

    public static BoundsD operator +(BoundsD b, Vector2d v) => new(b.Min + v, b.Max + v);
    public static BoundsD operator -(BoundsD b, Vector2d v) => new(b.Min - v, b.Max - v);
    public static BoundsD operator *(BoundsD b, Vector2d v) => new(b.Min * v, b.Max * v);
    public static BoundsD operator /(BoundsD b, Vector2d v) => new(b.Min / v, b.Max / v);

    public readonly bool IntersectsWith(BoundsD rect)
    {
        if (IsEmpty) return false;
        if (rect.IsEmpty) return false;
        if (maxX < rect.minX) return false;
        if (minX > rect.maxX) return false;
        if (maxY < rect.minY) return false;
        if (minY > rect.maxY) return false;
        return true;
    }

    public readonly bool IntersectsWith(BoundsD rect, double tol)
    {
        if (IsEmpty) return false;
        if (rect.IsEmpty) return false;
        if (maxX + tol < rect.minX - tol) return false;
        if (minX - tol > rect.maxX + tol) return false;
        if (maxY + tol < rect.minY - tol) return false;
        if (minY - tol > rect.maxY + tol) return false;
        return true;
    }

    public readonly bool Intersects(BoundsD rect, double tol) => IntersectsWith(rect, tol);
    public readonly bool IsIntersect(BoundsD rect, double tol) => IntersectsWith(rect, tol);
    public readonly bool IsIntersection(BoundsD rect, double tol) => IntersectsWith(rect, tol);
    public readonly bool IsZone(BoundsD rect, double tol) => IntersectsWith(rect, tol);
    public readonly bool HasIntersect(BoundsD rect) => IntersectsWith(rect);
    public static bool IntersectsWith(BoundsD a, BoundsD b, double tol) => a.IntersectsWith(b, tol);

    public static bool TryIntersect(BoundsD a, BoundsD b)
    {
        if (a.IsEmpty) return false;
        if (b.IsEmpty) return false;

        var forgiveness = 0.000000001;
        b.Union(b.Min - forgiveness);
        b.Union(b.Max + forgiveness);
        a.Union(a.Max + forgiveness);
        a.Union(a.Min - forgiveness);

        if (a.minX > b.maxX) return false; // no overlap in X
        if (a.maxX < b.minX) return false; // no overlap in X
        if (a.minY > b.maxY) return false; // no overlap in Y
        if (a.maxY < b.minY) return false; // no overlap in Y

        return true; // overlap
    }

    public static bool TryInclude(BoundsD a, BoundsD b)
    {
        if (a.IsEmpty || b.IsEmpty) return false;
        if (a.maxX < b.maxX) return false;
        if (a.maxY < b.maxY) return false;
        if (a.minX > b.minX) return false;
        if (a.minY > b.minY) return false;

        return true;
    }

    public BoundsD Margin(double d) => Margin(d, d);
    public BoundsD Margin(double dx, double dy)
    {
        if (IsEmpty) return Empty;

        return new BoundsD(
            minX - dx,
            minY - dy,
            maxX + dx,
            maxY + dy
        );
    }
}
