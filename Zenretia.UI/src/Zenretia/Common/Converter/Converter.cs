using Zenretia.UI;

namespace Zenretia.Common.Converter;

public static class Converter
{
    /// <summary>The display unit of the same name: the two enums list the units in the same order.</summary>
    public static DisplayUnit GetDisplayUnitFrom(SettingUnit unit) => (DisplayUnit)(int)unit;
}
