/*
 * Defines measurement units with a custom type converter; members take implicit values from 0 (mm)
 * to 5 (m).
 */
using System.ComponentModel;

using Zenretia.UI.Properties;

using static System.Threading.Thread;

namespace Zenretia.UI;
[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum SettingUnit
{
    mm,
    cm,
    /// <summary>
    /// Only the two inch variants carry resource-localized descriptions; the other units have no
    /// description attribute.
    /// </summary>
    [LocalizedDescription(nameof(ZenretiaResources.inch_fraction), typeof(ZenretiaResources))]
    inch_fraction,
    [LocalizedDescription(nameof(ZenretiaResources.inch_decimal), typeof(ZenretiaResources))]
    inch_decimal,
    yd,
    m,
}
