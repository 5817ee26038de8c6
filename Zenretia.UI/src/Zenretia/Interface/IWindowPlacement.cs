namespace Zenretia.Interface;

/// <summary>
/// Dialog content whose window comes back where the last one was closed: <c>DialogService</c> restores its placement.
/// </summary>
public interface IWindowPlacement
{
}
