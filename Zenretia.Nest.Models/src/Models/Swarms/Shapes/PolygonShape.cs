namespace Zenretia.Nest.Models.Swarms.Shapes;

using Zenretia.Nest.Models.Swarms.Coordinates;

public sealed class PolygonShape : SwarmShapeBase
{
    public override string Type => "PolygonShape";

    public SwarmPolygon Data { get; set; } = new();
}
