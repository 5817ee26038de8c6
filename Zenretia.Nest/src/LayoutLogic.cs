using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

/// <summary>
/// IPlaceable 인터페이스
/// </summary>
interface IPlaceable
{
    long Id { get; }
    double Width { get; set; }
    double Height { get; set; }
    Vector2d Position { get; set; }
    void Move(Vector2d offset);
    BoundsD GetBounds() => new BoundsD(Position.X, Position.Y, Width, Height);
    double GetArea() => Width * Height;
}

class PartItem : IPlaceable
{
    public long Id2 => Part.Uid;
    public double Width { get; set; }
    public double Height2 { get; set; }
    public MkPart Part { get; }
    public Vector2d Position2 { get; set; }
    long IPlaceable.Id => Id2;
    double IPlaceable.Height { get => Height2; set => Height2 = value; }
    Vector2d IPlaceable.Position { get => Position2; set => Position2 = value; }
    public PartItem(MkPart part)
    {
        Part = part;
        BoundsD bounds = part.GetBounds();
        Width = bounds.Width;
        Height2 = bounds.Height;
    }
    public PartItem(MkPart part, double width, double height)
    {
        Part = part;
        Width = width; Height2 = height;
    }
    public void Move(Vector2d offset)
    {
        Position2 = Position2 + offset;
        Part.Location = Position2;
    }
    public override string ToString()
    {
        return $"P{Id2}_" + $"W{Width}|H{Height2}|X{Position2.X}|Y{Position2.Y}";
    }
}

class PartGroup : IPlaceable
{
    public long GroupId { get; }
    public double Width { get; set; }
    public double Height3 { get; set; }
    public Vector2d Position3 { get; set; }
    public List<IPlaceable> Children { get; internal set; }
    long IPlaceable.Id => GroupId;
    double IPlaceable.Height { get => Height3; set => Height3 = value; }
    Vector2d IPlaceable.Position { get => Position3; set => Position3 = value; }
    public double GetArea() => Width * Height3;
    public PartGroup(IEnumerable<IPlaceable> parts, bool arrangeJustNow = false)
    {
        Children = [.. parts];
        GroupId = Children.First().Id;
        if (arrangeJustNow)
        {
            ShiftChildren();
        }
    }
    public PartGroup(IEnumerable<IPlaceable> parts, long groupId)
    {
        Children = [.. parts];
        GroupId = groupId;
    }
    public void Move(Vector2d offset)
    {
        offset = offset + Position3;
        foreach (var item in Children)
        {
            item.Move(offset);
        }
        Position3 = default;
    }
    public void ShiftChildren()
    {
        Vector2d offset = Position3;
        foreach (var item in Children)
        {
            item.Move(offset);
        }
        Position3 = default;
    }
    public void NormalizePosition()
    {
        BoundsD bounds = BoundsD.Union(Children.Select(p => p.GetBounds()));
        Width = bounds.Width;
        Height3 = bounds.Height;
    }
    public override string ToString()
    {
        return $"G{GroupId}_" + $"W{Width}|H{Height3}|P{Position3}|C{Children.Count}";
    }
}

/// <summary>
/// LayoutExtensions
/// </summary>
static class LayoutExtensions
{
    public static List<IPlaceable> GroupPartsBySize(this IEnumerable<PartItem> source, double space)
    {
        var execs = from p in source
                    group p by (MkSize: p.Part.Size, IsVertical: p.Part.IsVertical) into g
                    select new PartGroup(from p in g orderby p.Part.IsMaximum select p) { Width = space };

        return [.. execs];
    }

    public static void ArrangeRows(this PartGroup group, double space, double limit, Func<IPlaceable, double> getSize)
    {
        if (group.Children.Count is 0) { return; }

        double x = 0;
        double y = 0, length = 0, columnWidth = 0, totalWidth = 0, totalHeight = 0;

        foreach (var item in group.Children)
        {
            double size = getSize(item);
            if (y > 0 && length + size > limit)
            {
                x += columnWidth + space;
                y = 0;
                length = 0;
                columnWidth = 0;
            }
            item.Position = new Vector2d(x, y);
            y += item.Height + space;
            length += size + space;
            columnWidth = Math.Max(columnWidth, item.Width);
            totalHeight = Math.Max(totalHeight, y - space);
            totalWidth = Math.Max(totalWidth, x + columnWidth);
        }
        group.Position3 = default;
        group.Width = totalWidth;
        group.Height3 = totalHeight;
    }

    public static BoundsD ComputeBounds(this PartGroup group, double space)
    {
        double x = 0;
        double maxHeight = 0;
        foreach (var item in group.Children)
        {
            maxHeight = Math.Max(maxHeight, item.Height);
            item.Position = new Vector2d(x, 0);
            x += item.Width + space;
        }
        var children = group.Children;
        BoundsD last = children[children.Count - 1].GetBounds();
        return new BoundsD(0, 0, last.Right, maxHeight);
    }

    public static void PackParts(this PartGroup group, PackAlgorithm algorithm, uint? maxWidth, uint? maxHeight, uint padding = 20u)
    {
        var parts = group.Children.ToDictionary(p => p.Id);
        Segment[] segments = group.Children
            .Select(p => new Segment(0u, 0u, (uint)(p.Width + padding), (uint)(p.Height + padding), p.Id))
            .ToArray();
        Segment bin = default;
        SegmentPacker.Pack(segments, ref bin, algorithm, 1d, 1u, maxWidth, maxHeight);
        int offset = (int)(padding * 0.5);
        foreach (var segment in segments)
        {
            parts[segment.Id].Position = new Vector2d((double)(segment.X + offset), (double)(segment.Y + offset));
        }
        group.Width = bin.Width;
        group.Height3 = bin.Height;
    }
}
