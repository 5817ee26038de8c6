using System.Windows;

namespace Zenretia.UI.Views;

public partial class DialogWindow
{
    // Where each kind of content that keeps its placement (IWindowPlacement) was last closed, for this run.
    private static readonly Dictionary<Type, string> Placements = [];

    /// <summary>
    /// Puts the window where the last window of the same content was closed, and keeps its placement when it closes.
    /// </summary>
    public void RestoreWindowPlacement()
    {
        var type = Content.GetType();
        if (Placements.TryGetValue(type, out var placement))
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            this.SetWindowState(placement);
        }
        Closing += (_, _) => Placements[type] = this.GetWindowState();
    }
}
