using SkiaSharp;
using Splat;
using Zenretia.Common;

namespace Zenretia.Nest.Models;

public record MkSizeGroup(
    string Size,
    bool IsNormal,
    int Quantity,
    SKColor Color)
{
    public override string ToString()
    {
        var sizeSeparator = "";
        var quantitySuffix = "";
        return $"{Size}{sizeSeparator}{Quantity}{quantitySuffix}";
    }
    public string SizeName => Size;

    public bool IsFront => IsNormal;

    public int Count => Quantity;

    public static MkSizeGroup Create(string size, bool isNormal, int quantity, SKColor color) => new(size, isNormal, quantity, color);
}
