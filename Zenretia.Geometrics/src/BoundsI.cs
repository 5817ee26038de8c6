/*
 * Integer axis-aligned rectangle held as inclusive min and max corners, built from a point, a
 * tuple or four extremes and grown with the + operators. The empty state inverts the extremes so
 * that a min exceeds its max. IsEmpty detects that state, Contains rejects it and both + operators
 * treat it as an identity.
 */
using System;

namespace Zenretia.Geometrics;

[Serializable]
public struct BoundsI : IEquatable<BoundsI>
{
    private int minX;
    
    private int minY;
    
    private int maxX;
    
    private int maxY;
    
    /// <summary>
    /// Holds MinX and MinY at int.MaxValue and MaxX and MaxY at int.MinValue, so the first point or
    /// bounds added through + replaces every extreme. default(BoundsI) is not this value: its four
    /// zeros form a non-empty point at the origin.
    /// </summary>
    public static readonly BoundsI Empty = CreateEmpty();
    
    /// <summary>
    /// True whenever either axis is inverted, not only for Empty; new BoundsI(5, 0, 1, 3) is empty
    /// as well.
    /// </summary>
    public readonly bool IsEmpty => this.minX > this.maxX || this.minY > this.maxY;

    private static BoundsI CreateEmpty()
    {
        BoundsI bounds = default;
        bounds.Init();
        return bounds;
    }

    private void Init()
    {
        this.minX = int.MaxValue;
        this.minY = int.MaxValue;
        this.maxX = int.MinValue;
        this.maxY = int.MinValue;
    }

    public BoundsI(int x, int y) {
        this.minX = x;
        this.minY = y;
        this.maxX = x;
        this.maxY = y;
    }

    public BoundsI((int, int) v) {
        this.minX = v.Item1;
        this.minY = v.Item2;
        this.maxX = v.Item1;
        this.maxY = v.Item2;
    }

    public BoundsI(int minX, int minY, int maxX, int maxY) {
        this.minX = minX;
        this.minY = minY;
        this.maxX = maxX;
        this.maxY = maxY;
    }

    public readonly int MinX => this.minX;

    public readonly int MinY => this.minY;

    public readonly int MaxX => this.maxX;

    public readonly int MaxY => this.maxY;

    /// <summary>
    /// Difference of the extremes, so a single-point bounds has width 0 and (0, 0, 2, 2) has width
    /// 2.
    /// </summary>
    public readonly int Width => this.maxX - this.minX;

    public readonly int Height => this.maxY - this.minY;

    /// <summary>
    /// Returns the four corners in the order (minX, minY), (minX, maxY), (maxX, maxY), (maxX,
    /// minY), so consecutive entries share an edge.
    /// </summary>
    public readonly (int, int)[] Corners()
    {
        return
        [
            (minX, minY),
            (minX, maxY),
            (maxX, maxY),
            (maxX, minY)
        ];
    }

    /// <summary>
    /// Both edges count as inside: (2, 2) lies in (0, 0, 2, 2).
    /// </summary>
    public bool Contains(int x, int y)
    {
        if (this.IsEmpty) return false;
        if (x < this.minX) return false;
        if (x > this.maxX) return false;
        if (y < this.minY) return false;
        if (y > this.maxY) return false;
        return true;
    }

    /// <summary>
    /// True when the other bounds lies fully inside, with shared edges allowed; an empty operand on
    /// either side gives false.
    /// </summary>
    public bool Contains(BoundsI bounds)
    {
        if (this.IsEmpty || bounds.IsEmpty) return false;
        if (bounds.minX < this.minX) return false;
        if (bounds.maxX > this.maxX) return false;
        if (bounds.minY < this.minY) return false;
        if (bounds.maxY > this.maxY) return false;
        return true;
    }

    /// <summary>
    /// Compares the raw fields, so two empty bounds are equal only when their inverted extremes
    /// match.
    /// </summary>
    public bool Equals(BoundsI other) => 
        this.minX == other.minX && this.maxX == other.maxX && this.minY == other.minY && this.maxY == other.maxY;

    public override bool Equals(object? obj) => obj is BoundsI a && this.Equals(a);

    public static bool operator ==(BoundsI a, BoundsI b) => a.Equals(b);

    public static bool operator !=(BoundsI a, BoundsI b) => !(a == b);

    public override int GetHashCode() => 
        HashCode.Combine(this.minX, this.minY, this.maxX, this.maxY);

    /// <summary>
    /// Union of the two rectangles, where an empty operand is skipped. Example: (0, 0, 2, 2) + (1,
    /// -1, 3, 1) takes the smaller mins and larger maxes and gives (0, -1, 3, 2).
    /// </summary>
    public static BoundsI operator +(BoundsI a, BoundsI b)
    {
        if (a.IsEmpty) return b;
        if (b.IsEmpty) return a;
        return new BoundsI(
            Math.Min(a.MinX, b.MinX),
            Math.Min(a.MinY, b.MinY),
            Math.Max(a.MaxX, b.MaxX),
            Math.Max(a.MaxY, b.MaxY)
        );
    }

    public static BoundsI operator +(BoundsI a, (int x, int y) p)
    {
        // Adding a point to an empty bounds yields that point as a zero-size bounds instead of
        // mixing it with the inverted extremes.
        if (a.IsEmpty) return new BoundsI(p);
        return new BoundsI(
            Math.Min(a.MinX, p.x),
            Math.Min(a.MinY, p.y),
            Math.Max(a.MaxX, p.x),
            Math.Max(a.MaxY, p.y)
        );
    }

    /// <summary>
    /// Product of Width and Height, so a point or a line of points gives 0.
    /// </summary>
    public int Area() => this.Width * this.Height;

    public override string ToString()
    {
        return $"{this.minX}, {this.minY}, {this.maxX}, {this.maxY}";
    }
}
