namespace Zenretia.Nest.Messages;

/// <summary>
/// Message to show marker settings
/// </summary>
public class ShowMarkerSettings
{
}
