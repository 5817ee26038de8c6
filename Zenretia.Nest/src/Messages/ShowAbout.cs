namespace Zenretia.Nest.Messages;

/// <summary>
/// Message to show the about window
/// </summary>
public class ShowAbout
{
}
