/*
 * Directions for applying a POM. Only OneWay and BothWays have localized text, so Horizontal and
 * Vertical reach the converter without a description.
 */
using System.ComponentModel;
using Zenretia.CAD.Models.Properties;

namespace Zenretia.CAD.Models;

[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum POMApplyDirection
{
    [LocalizedDescription(nameof(Resources.One_way), typeof(Resources))]
    OneWay,

    [LocalizedDescription(nameof(Resources.Both_ways), typeof(Resources))]
    BothWays,

    Horizontal,

    Vertical
}
