using System.Globalization;

namespace Zenretia.UI.Properties;

/// <summary>
/// Proxies that stand for one call each, as the hidden resource getters of <see cref="ZenretiaResources"/>
/// use them: the resource manager, and a lookup in it.
/// </summary>
internal static class EmptyHolder164
{
    public static ResourceManager exb() => ZenretiaResources.ResourceManager;
}

internal static class EmptyHolder165
{
    public static string? exd(ResourceManager manager, string name, CultureInfo? culture) => manager.GetString(name, culture);
}
