namespace Zenretia.Nest.Models.Swarms.Shapes;

using System.Text.Json.Serialization;
using Zenretia.Nest.Models.Swarms.JsonConverters;

[JsonConverter(typeof(SwarmShapeJsonConverter))]
public abstract class SwarmShapeBase
{
    [JsonIgnore]
    public abstract string Type { get; }
}
