using System;
using Zenretia.Geometrics;

static class MaxRectVisibility
{
    internal const int sMaxWords = 6;

    private delegate uint KeySelector(in Segment block);

    public static uint GetTag(in Segment block) => block.Tag;
    public static uint GetArea(in Segment block) => block.Area;
    public static uint D(in Segment block) => block.D;
    public static uint MaxD(in Segment block) => block.MaxD;
    public static uint GetWidth(in Segment block) => block.Width;
    public static uint MaxHeight(in Segment block) => block.Height;
    public static uint SsDifference(in Segment block) => block.SsDifference;
    public static void GetImportantHeuristics(SRMethod hr, ref Span<SRMethod> arr)
    {
        int k = 0;
        if (hr.HasFlag(SRMethod.kArea))
        {
            arr[k++] = SRMethod.kArea;
        }
        if (hr.HasFlag(SRMethod.kPerimeter))
        {
            arr[k++] = SRMethod.kPerimeter;
        }
        if (hr.HasFlag(SRMethod.kMaxSide))
        {
            arr[k++] = SRMethod.kMaxSide;
        }
        if (hr.HasFlag(SRMethod.kMaxWidth))
        {
            arr[k++] = SRMethod.kMaxWidth;
        }
        if (hr.HasFlag(SRMethod.kMaxHeight))
        {
            arr[k++] = SRMethod.kMaxHeight;
        }
        if (hr.HasFlag(SRMethod.kSsDifference))
        {
            arr[k++] = SRMethod.kSsDifference;
        }
        arr = arr[..k];
    }
    public static void SortHeuristics(Span<Segment> arr, SRMethod hr)
    {
        KeySelector getKey;
        switch (hr)
        {
            case SRMethod.kArea:
                getKey = GetArea;
                break;
            case SRMethod.kPerimeter:
                getKey = D;
                break;
            case SRMethod.kMaxSide:
                getKey = MaxD;
                break;
            case SRMethod.kMaxWidth:
                getKey = GetWidth;
                break;
            case SRMethod.kMaxHeight:
                getKey = MaxHeight;
                break;
            case SRMethod.kSsDifference:
                getKey = SsDifference;
                break;
            default: throw new ArgumentOutOfRangeException(nameof(hr));
        }
        foreach (ref var item in arr)
        {
            item.SortKey = getKey(in item);
        }
        arr.Sort();
    }
}

static class MaxRectVisibilityExtensions
{
    internal static BoundsD ToBoundsD(this Segment a)
    {
        return new BoundsD(a.Left, a.Up, a.Left + a.Width, a.Up + a.Height);
    }
}

internal struct Segment : System.IEquatable<Segment>, System.IComparable<Segment>
{
    public long Data;
    public uint SortKey;
    public uint Left;
    public uint Up;
    public uint Width;
    public uint Height;
    public uint Tag;

    public uint Right
    {
        readonly get => Left + Width;
        set => Width = value - Left;
    }
    public uint Bottom
    {
        readonly get => Up + Height;
        set => Height = value - Up;
    }
    public readonly uint Area => Width * Height;
    public readonly uint D => Width + Width + Height + Height;
    public readonly uint MaxD => Math.Max(Width, Height);
    public readonly uint SsDifference => (Width > Height ? Width / Height : Height / Width) * Width * Height;

    public Segment(uint left, uint up, uint width, uint height, long data = 0)
    {
        Tag = 0;
        SortKey = 0;
        (Left, Up, Width, Height, Data) = (left, up, width, height, data);
    }
    public static implicit operator System.Drawing.Rectangle(Segment rectangle)
    {
        return new((int)rectangle.Left, (int)rectangle.Up, (int)rectangle.Width, (int)rectangle.Height);
    }
    public static implicit operator Segment(System.Drawing.Rectangle rectangle)
    {
        return new((uint)rectangle.Left, (uint)rectangle.Top, (uint)rectangle.Width, (uint)rectangle.Height);
    }
    public static bool operator ==(Segment left, Segment right) => left.Equals(right);
    public static bool operator !=(Segment left, Segment right) => !(left == right);
    public readonly bool Contains(in Segment a) => Left <= a.Left && Right >= a.Right && Up <= a.Up && Bottom >= a.Bottom;
    public readonly bool Overlaps(in Segment a) => a.Left < Right && Left < a.Right && a.Up < Bottom && Up < a.Bottom;
    public readonly Segment OverlapRect(in Segment a)
    {
        uint l = Math.Max(Left, a.Left);
        uint r = Math.Min(Right, a.Right);
        if (r < l)
        {
            return default;
        }
        uint u = Math.Max(Up, a.Up);
        uint b = Math.Min(Bottom, a.Bottom);
        if (b < u)
        {
            return default;
        }
        return new(l, u, r - l, b - u);
    }

    #region Overrides
    public override readonly string ToString()
    {
        return $"({Left}, {Up}), ({Width}, {Height}); {Data}";
    }
    public override readonly int GetHashCode() => System.HashCode.Combine(Left, Up, Width, Height, Data);
    public readonly bool Equals(Segment other) => other.Left == Left && other.Width == Width && other.Up == Up && other.Height == Height && other.Data == Data;
    public override readonly bool Equals(object? obj) => obj is Segment pos && Equals(pos);
    #endregion

    public readonly int CompareTo(Segment other)
    {
        return -SortKey.CompareTo(other.SortKey);
    }
}
