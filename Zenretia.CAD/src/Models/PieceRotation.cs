/*
 * Rotation options with explicit, non-sequential values: Oneway 0, Fourway 90, Twoway 180, then
 * 270 and 450. Default, Flip and Double alias the first three, so ToString on 0, 90 or 180 may
 * return either name.
 */
using System.ComponentModel;
using Zenretia.CAD.Models.Properties;

namespace Zenretia.CAD.Models;

[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum PieceRotation
{
    [LocalizedDescription(nameof(Resources.Oneway), typeof(Resources))]
    Oneway = 0,

    [LocalizedDescription(nameof(Resources.Twoway), typeof(Resources))]
    Twoway = 180,

    [LocalizedDescription(nameof(Resources.Fourway), typeof(Resources))]
    Fourway = 90,
    NoFlipRotationClockwise90 = 270,
    NoFlipRotationCounterClockwise90 = 450,
    Default = Oneway,
    Flip = Twoway,
    Double = Fourway
}
