using System;
using ActiproSoftware.Windows.Controls.Docking;

namespace ActiproSoftware.Windows.Controls.Docking;

/// <summary>
/// Provides convenient extensions for manipulating Actipro controls.
/// </summary>
public static class DockingExtensions {

    public static void EnableBuiltInContextMenu(this DockSite dockSite, bool enable = true) {
        DockingMenuState.DockingMenuHandler ??= OnDockingMenuOpening;
        if (enable) {
            dockSite.MenuOpening += DockingMenuState.DockingMenuHandler;
        }
        else {
            dockSite.MenuOpening -= DockingMenuState.DockingMenuHandler;
        }
    }

    private static void OnDockingMenuOpening(object sender, DockingMenuEventArgs e) {
        switch (e.MenuKind) {
            case DockingMenuKind.Tab:
            case DockingMenuKind.Unpinned:
            case DockingMenuKind.Tool:
            case DockingMenuKind.Document:
            {
                e.Handled = true;
                break;
            }
            default:
            {
                break;
            }
        }
    }

    private static class DockingMenuState {
        public static EventHandler<DockingMenuEventArgs> DockingMenuHandler;
    }
}
