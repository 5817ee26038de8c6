/*
 * Names the two places a tool's options can appear, each labelled by a resource-localized
 * description through the converter.
 */
using System.ComponentModel;
using Zenretia.UI.Properties;
using static System.Threading.Thread;

namespace Zenretia.UI;

[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum ToolOptionLocation
{
    [LocalizedDescription(nameof(ZenretiaResources.Canvas), typeof(ZenretiaResources))]
    Canvas,
    [LocalizedDescription(nameof(ZenretiaResources.Status), typeof(ZenretiaResources))]
    Status,
}
