/*
 * Enumerates interface languages for display through a custom type converter, with a description
 * attribute on every member.
 */
using System.ComponentModel;

using Zenretia.UI.Properties;
using static System.Threading.Thread;

namespace Zenretia.UI;
#region LanguageType
[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum LanguageType
{
    /// <summary>
    /// System is first and unassigned, so it takes 0; its label comes from resources, while the
    /// other members have explicit values and fixed native-language names.
    /// </summary>
    [LocalizedDescription(nameof(ZenretiaResources.System), typeof(ZenretiaResources))] System,
    [Description("한국어")]
    Korean = 0x412,
    [Description("English")]
    English = 0x409,
    [Description("日本語")]
    Japanese = 0x411,
    [Description("中文")]
    Chinese = 0x4,
    [Description("tiếng Việt")]
    Vietnamese = 0x042A
}
#endregion
