using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using SkiaSharp;

namespace Zenretia.Nest.Models;

public class MkSize(string name, bool isSample) : IEquatable<MkSize>, IComparable<MkSize> {
    [Display(Order = 2)]
    public string Name { get; set; } = name;

    [Display(Order = 3)]
    public bool IsSample { get; set; } = isSample;

    [Display(Order = 5)]
    [DisplayName("Sort")]
    public int SortOrder { get; set; }

    [Display(Order = 4)]
    [DisplayName("Color")]
    public SKColor Color { get; set; } = SKColors.Gray;

    public override string ToString() {
        if (IsSample)
            return $"{Name} [color]";

        if (Name == null)
            return "";

        return Name;
    }

    public bool Equals(MkSize? other) => Name == other?.Name && IsSample == other?.IsSample;

    public override bool Equals(object? obj) => Equals(obj as MkSize);

    public override int GetHashCode() => HashCode.Combine(Name, IsSample);

    public int CompareTo(MkSize? other) {
        if (other == null)
            return 1;

        var result = string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        if (result != 0)
            return result;

        return IsSample.CompareTo(other.IsSample);
    }

    public string SizeName => Name;

    public string Label => Name;

    public bool Number => IsSample;

    /// <summary>The base (sample) size of the grading.</summary>
    public bool IsBase => IsSample;

    /// <summary>Garments of this size a bundle takes.</summary>
    public int Quantity { get; set; } = 1;

    public Zenretia.CAD.Models.PieceRotation Rotation { get; set; } = Zenretia.CAD.Models.PieceRotation.Oneway;

    public bool Flip { get; set; }

    public bool IsExcluded { get; set; }

    public byte ColorR { get => Color.Red; set => Color = Color.WithRed(value); }

    public byte ColorG { get => Color.Green; set => Color = Color.WithGreen(value); }

    public byte ColorB { get => Color.Blue; set => Color = Color.WithBlue(value); }

    public void SetColorRGB(SKColor color) => Color = color;

    public static MkSize Create(string name, bool isSample) => new(name, isSample);
}
