/*
 * Common choice modes; only ByValue and ByLayer carry Description text for the converter.
 */
using System.ComponentModel;

namespace Zenretia.CAD.Models;

[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum CCommonType
{
    [Description("By value")]
    ByValue,

    [Description("By layer")]
    ByLayer,

    All,

    Grain,

    Section
}
