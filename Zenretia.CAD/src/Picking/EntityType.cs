/*
 * Bit flags of pickable entity kinds, each a power of two so they combine. Composite names filter
 * several kinds at once, for example PathCircleArc is 1|2|4 = 7 and All is 63.
 */
namespace Zenretia.CAD.Picking;

[Flags]
public enum EntityType
{
    None = 0,

    Path = 1,
    Circle = 2,
    Arc = 4,
    Text = 8,
    Symbol = 16,
    Bitmap = 32,
    PathArc = Path | Arc,
    PathCircleArc = Path | Circle | Arc,
    PathCircleArcText = Path | Circle | Arc | Text,
    PathCircleArcSymbol = Path | Circle | Arc | Symbol,
    PathCircleArcTextSymbol = Path | Circle | Arc | Text | Symbol,
    All = Path | Circle | Arc | Text | Symbol | Bitmap
}
