/*
 * Drill-stitch settings that CDiagonalStitch.Data serializes to its JSON string.
 */
using System.Text.Json.Serialization;

namespace Zenretia.CAD.Models;

[Serializable]
public record DiagonalStitchOption(
    double Interval,
    double Length,
    double StitchAngle,
    bool WithMiddle) 
{
}
