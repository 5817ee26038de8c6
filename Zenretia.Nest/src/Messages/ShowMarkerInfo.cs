namespace Zenretia.Nest.Messages;

/// <summary>
/// Message to show marker info
/// </summary>
public class ShowMarkerInfo
{
}
