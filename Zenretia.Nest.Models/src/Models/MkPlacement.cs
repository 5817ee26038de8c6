using Clipper2Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;

namespace Zenretia.Nest.Models;

public readonly struct MkPlacement(
    MkPart Part,
    double Angle,
    Point64 Offset64,
    bool IsLocked,
    int RegionIndex,
    int PartIndex,
    int PlaceIndex,
    bool IsPlaceAngleManual = false,
    bool IsPlaceFlipped = false) : IEquatable<MkPlacement>
{
    public MkPart Part { get; init; } = Part;

    public double Angle { get; init; } = Angle;

    public Point64 Offset64 { get; init; } = Offset64;

    public bool IsLocked { get; init; } = IsLocked;

    public int RegionIndex { get; init; } = RegionIndex;

    public int PartIndex { get; init; } = PartIndex;

    public int PlaceIndex { get; init; } = PlaceIndex;

    public bool IsPlaceAngleManual { get; init; } = IsPlaceAngleManual;

    public bool IsPlaceFlipped { get; init; } = IsPlaceFlipped;

    public static MkPlacement Of(MkPart part)
    {
        return new MkPlacement(part, part.PlaceAngle, part.Offset64, part.IsLocked, part.RegionIndex, part.PartIndex, part.PlaceIndex, part.IsPlaceAngleManual, part.IsPlaceFlipped);
    }

    public void Apply() => (Part.PlaceAngle, Part.Offset64, Part.IsLocked, Part.RegionIndex, Part.PartIndex, Part.PlaceIndex, Part.IsPlaceAngleManual, Part.IsPlaceFlipped) = (Angle, Offset64, IsLocked, RegionIndex, PartIndex, PlaceIndex, IsPlaceAngleManual, IsPlaceFlipped);

    public override string ToString()
    {
        StringBuilder sb = new();
        sb.Append(nameof(MkPlacement));
        sb.Append(" { ");
        if (IsPropertyPrintingEnabled(sb))
        {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    private bool IsPropertyPrintingEnabled(StringBuilder sb)
    {
        sb.Append("Part: ");
        sb.Append(Part);
        sb.Append(", Angle: ");
        sb.Append(Angle.ToString());
        sb.Append(", Offset64: ");
        sb.Append(Offset64.ToString());
        sb.Append(", IsLocked: ");
        sb.Append(IsLocked.ToString());
        sb.Append(", RegionIndex: ");
        sb.Append(RegionIndex.ToString());
        sb.Append(", PartIndex: ");
        sb.Append(PartIndex.ToString());
        sb.Append(", PlaceIndex: ");
        sb.Append(PlaceIndex.ToString());
        sb.Append(", IsPlaceAngleManual: ");
        sb.Append(IsPlaceAngleManual.ToString());
        sb.Append(", IsPlaceFlipped: ");
        sb.Append(IsPlaceFlipped.ToString());
        return true;
    }

    public static bool operator !=(MkPlacement left, MkPlacement right)
    {
        return !(left == right);
    }

    public static bool operator ==(MkPlacement left, MkPlacement right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode() => ((((((((EqualityComparer<MkPart>.Default.GetHashCode(Part) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Angle)) * -1521134295 + EqualityComparer<Point64>.Default.GetHashCode(Offset64)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(IsLocked)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(RegionIndex)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(PartIndex)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(PlaceIndex)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(IsPlaceAngleManual)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(IsPlaceFlipped));

    public override bool Equals(object? obj)
    {
        return obj is MkPlacement placement && Equals(placement);
    }

    public bool Equals(MkPlacement other)
    {
        return EqualityComparer<MkPart>.Default.Equals(Part, other.Part) &&
               EqualityComparer<double>.Default.Equals(Angle, other.Angle) &&
               EqualityComparer<Point64>.Default.Equals(Offset64, other.Offset64) &&
               EqualityComparer<bool>.Default.Equals(IsLocked, other.IsLocked) &&
               EqualityComparer<int>.Default.Equals(RegionIndex, other.RegionIndex) &&
               EqualityComparer<int>.Default.Equals(PartIndex, other.PartIndex) &&
               EqualityComparer<int>.Default.Equals(PlaceIndex, other.PlaceIndex) &&
               EqualityComparer<bool>.Default.Equals(IsPlaceAngleManual, other.IsPlaceAngleManual) &&
               EqualityComparer<bool>.Default.Equals(IsPlaceFlipped, other.IsPlaceFlipped);
    }

    public void Deconstruct(out MkPart Part, out double Angle, out Point64 Offset64, out bool IsLocked, out int RegionIndex, out int PartIndex, out int PlaceIndex, out bool IsPlaceAngleManual, out bool IsPlaceFlipped) => (Part, Angle, Offset64, IsLocked, RegionIndex, PartIndex, PlaceIndex, IsPlaceAngleManual, IsPlaceFlipped) = (this.Part, this.Angle, this.Offset64, this.IsLocked, this.RegionIndex, this.PartIndex, this.PlaceIndex, this.IsPlaceAngleManual, this.IsPlaceFlipped);
}
