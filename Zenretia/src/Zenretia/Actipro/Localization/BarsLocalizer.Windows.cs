using System.Windows;

namespace Zenretia.Actipro.Localization;

public static partial class BarsLocalizer {
    private static void TranslateOpenWindows() {
        foreach (Window window in Application.Current.Windows) {
            ApplyToVisualTree(window);
        }
    }
}
