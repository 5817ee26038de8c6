/*
 * Selects the interface theme through a custom converter, with each member's label looked up in
 * resources.
 */
using System.ComponentModel;

using Zenretia.UI.Properties;

using static System.Threading.Thread;

namespace Zenretia.UI;

/// <summary>
/// 테마
/// </summary>
[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum UITheme
{
    /// <summary>
    /// System uses the same resource key as LanguageType.System, so both enums show one shared
    /// label.
    /// </summary>
    [LocalizedDescription(nameof(ZenretiaResources.System), typeof(ZenretiaResources))]
    System,
    [LocalizedDescription(nameof(ZenretiaResources.Light), typeof(ZenretiaResources))]
    Light,
    [LocalizedDescription(nameof(ZenretiaResources.Dark), typeof(ZenretiaResources))]
    Dark,
}
