namespace Zenretia.Nest.Models.Swarms.Shapes;

using System.Collections.Generic;
using Zenretia.Nest.Models.Swarms.Coordinates;

public sealed class MultiPolygonShape : SwarmShapeBase
{
    public override string Type => "MultipolygonShape";

    public List<SwarmPolygon> Data { get; set; } = new();
}
