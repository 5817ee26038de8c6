#nullable enable
using System;

namespace Zenretia.UI.ViewModels;

public struct GridRange : IEquatable<GridRange>
{
    public GridRange(int row = 0, int column = 0, int rowSpan = 1, int columnSpan = 1)
    {
        Row = row;
        Column = column;
        RowSpan = rowSpan;
        ColumnSpan = columnSpan;
    }

    public int Row { get; set; }

    public int Column { get; set; }

    public int RowSpan { get; set; }

    public int ColumnSpan { get; set; }

    public override bool Equals(object? obj)
    {
        return obj is GridRange range && Equals(range);
    }

    public readonly bool Equals(GridRange other)
    {
        return Row == other.Row &&
               Column == other.Column &&
               RowSpan == other.RowSpan &&
               ColumnSpan == other.ColumnSpan;
    }

    public static bool operator ==(GridRange left, GridRange right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(GridRange left, GridRange right)
    {
        return !(left == right);
    }

    public override readonly int GetHashCode()
    {
        return HashCode.Combine(Row, Column, RowSpan, ColumnSpan);
    }
}
