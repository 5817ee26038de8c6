namespace Zenretia.Nest.Models.Swarms.Shapes;

using Zenretia.Nest.Models.Swarms.Coordinates;

public sealed class RectangleShape : SwarmShapeBase
{
    public override string Type => "RectangleShape";

    public SwarmRectangle Data { get; set; } = new();
}
