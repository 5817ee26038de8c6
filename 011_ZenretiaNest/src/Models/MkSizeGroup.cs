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
}
