/*
 * Line dash styles shown through EnumToDescriptionConverter, each member's text taken from a
 * Resources entry by key. The nameof keys turn a renamed or removed resource into a compile error.
 * Solid is 0, the default.
 */
using System.ComponentModel;
using Zenretia.CAD.Models.Properties;

namespace Zenretia.CAD.Models;

[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum CLineType
{
    [LocalizedDescription(nameof(Resources.Solid_line), typeof(Resources))]
    Solid,

    [LocalizedDescription(nameof(Resources.Dotted_line), typeof(Resources))]
    Dotted,

    [LocalizedDescription(nameof(Resources.Dashed_line), typeof(Resources))]
    Dashed,

    [LocalizedDescription(nameof(Resources.Long_dashed_line), typeof(Resources))]
    LongDashed,

    [LocalizedDescription(nameof(Resources.Dash_single_dotted_line), typeof(Resources))]
    DashSingleDotted,

    [LocalizedDescription(nameof(Resources.Dash_double_dotted_line), typeof(Resources))]
    DashDoubleDotted,
}
