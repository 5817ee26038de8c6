// Stand-in for the Docking library's DockSite: shows its content, asks before its docking windows close and reports their context menus.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Docking;

public class DockSite : ContentControl
{
    public event EventHandler<DockingMenuEventArgs>? MenuOpening;

    public event EventHandler<DockingWindowsEventArgs>? WindowsClosing;

    public event EventHandler<DockingWindowsEventArgs>? WindowsClosed;

    internal bool Close(DockingWindow window)
    {
        var closing = new DockingWindowsEventArgs([window]);
        WindowsClosing?.Invoke(this, closing);
        if (closing.Cancel) return false;
        WindowsClosed?.Invoke(this, new DockingWindowsEventArgs([window]));
        return true;
    }

    protected override void OnContextMenuOpening(ContextMenuEventArgs e)
    {
        var kind = DockingMenuKind.Document;
        for (var node = e.OriginalSource as DependencyObject; node is not null && node != this; node = ParentOf(node))
        {
            if (node is ToolWindowContainer)
            {
                kind = DockingMenuKind.Tool;
                break;
            }
        }
        var args = new DockingMenuEventArgs(kind);
        MenuOpening?.Invoke(this, args);
        if (args.Handled) e.Handled = true;
        else base.OnContextMenuOpening(e);
    }

    internal static DependencyObject? ParentOf(DependencyObject node) =>
        (node is Visual visual ? VisualTreeHelper.GetParent(visual) : null) ?? LogicalTreeHelper.GetParent(node);
}

public class DockingWindow : ContentControl
{
    public bool Close()
    {
        DependencyObject? node = this;
        while (node is not null and not DockSite) node = DockSite.ParentOf(node);
        if (node is DockSite site && !site.Close(this)) return false;
        Visibility = Visibility.Collapsed;
        return true;
    }
}

public class ToolWindowContainer : TabControl
{
}

public enum Side
{
    Left,
    Top,
    Right,
    Bottom,
}

public enum DockingMenuKind
{
    Tab,
    Unpinned,
    Tool,
    Document,
}

public class DockingMenuEventArgs : EventArgs
{
    public DockingMenuEventArgs(DockingMenuKind menuKind) => MenuKind = menuKind;

    public DockingMenuKind MenuKind { get; }

    public bool Handled { get; set; }
}

public class DockingWindowsEventArgs : EventArgs
{
    public DockingWindowsEventArgs(IReadOnlyList<DockingWindow> dockingWindows) => DockingWindows = dockingWindows;

    public IReadOnlyList<DockingWindow> DockingWindows { get; }

    public bool Cancel { get; set; }
}
