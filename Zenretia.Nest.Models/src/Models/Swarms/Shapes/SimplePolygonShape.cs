namespace Zenretia.Nest.Models.Swarms.Shapes;

using System.Collections.Generic;
using Zenretia.Nest.Models.Swarms.Coordinates;

public sealed class SimplePolygonShape : SwarmShapeBase
{
    public override string Type => "SimplePolygonShape";

    public List<SwarmPoint2D> Data { get; set; } = new();

    [System.Text.Json.Serialization.JsonIgnore]
    public List<SwarmPoint2D> Geometry { get => Data; set => Data = value; }
}
