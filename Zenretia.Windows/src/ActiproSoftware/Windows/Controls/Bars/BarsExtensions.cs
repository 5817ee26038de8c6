using System;
using ActiproSoftware.Windows.Controls.Bars;

namespace ActiproSoftware.Windows.Controls.Bars;

/// <summary>
/// Provides convenient extensions for manipulating Actipro controls.
/// </summary>
public static class BarsExtensions {

    public static void EnableBuiltInContextMenu(this Ribbon ribbon, bool enable = true) {
        BarMenuState.BarMenuHandler ??= OnBarMenuOpening;
        if (enable) {
            ribbon.MenuOpening += BarMenuState.BarMenuHandler;
        }
        else {
            ribbon.MenuOpening -= BarMenuState.BarMenuHandler;
        }
    }

    private static void OnBarMenuOpening(object sender, BarMenuEventArgs e) {
        if (e.MenuKind == BarMenuKind.ItemContextMenu) {
            e.Handled = true;
        }
    }

    private static class BarMenuState {
        public static EventHandler<BarMenuEventArgs> BarMenuHandler;
    }
}
