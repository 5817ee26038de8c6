namespace Zenretia.Nest.Messages;

/// <summary>
/// Message to adjust the splitter position
/// </summary>
public class AdjustSplitter
{
}
