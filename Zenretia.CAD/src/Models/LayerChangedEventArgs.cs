namespace Zenretia.CAD.Models;

/// <summary>
/// Represents the additional information attached to Changed event of some implementations of <see cref="CLayerGroup"/>.
/// </summary>
/// <param name="Layer">A <see cref="CLayer"/> whose <see cref="CLayer.Visible"/> or <see cref="CLayer.IsLocked"/> is modified.</param>
/// <param name="PropertyName">A string that specifies the name of the property that is changed.</param>
/// <param name="Property">A <see cref="LayerUpdateProperty"/> that specifies whether the <see cref="CLayer.Visible"/> or <see cref="CLayer.IsLocked"/> is modified.</param>
public record LayerChangedEventArgs(CLayer Layer, string PropertyName, LayerUpdateProperty Property)
{
    /// <summary>
    /// Shares the contents of this object to another object.
    /// </summary>
    /// <param name="original">The object to be shared.</param>
    protected LayerChangedEventArgs(LayerChangedEventArgs original)
    {
        Layer = original.Layer;
        PropertyName = original.PropertyName;
        Property = original.Property;
    }
}
