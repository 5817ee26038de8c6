// Stand-in for the Shared library's ThemeManager: holds the current theme's name, or picks it from the system when automatic themes are registered.
using System.Windows;
using Microsoft.Win32;

namespace ActiproSoftware.Windows.Themes;

public static class ThemeManager
{
    private static string currentTheme = "";
    private static string[]? automaticThemes;

    public static bool AreNativeThemesEnabled { get; set; }

    public static string CurrentTheme
    {
        get => automaticThemes is null ? currentTheme : SystemThemeOf(automaticThemes[0], automaticThemes[1], automaticThemes[2]);
        set => currentTheme = value ?? "";
    }

    // The stand-in applies no theme resources, so a batch of changes has nothing to defer.
    public static void BeginUpdate()
    {
    }

    public static void EndUpdate()
    {
    }

    public static void RegisterAutomaticThemes(string lightTheme, string darkTheme, string highContrastTheme) =>
        automaticThemes = [lightTheme, darkTheme, highContrastTheme];

    public static void UnregisterAutomaticThemes() => automaticThemes = null;

    private static string SystemThemeOf(string lightTheme, string darkTheme, string highContrastTheme)
    {
        if (SystemParameters.HighContrast) return highContrastTheme;
        var appsUseLightTheme = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Themes\Personalize", "AppsUseLightTheme", 1);
        return appsUseLightTheme is 0 ? darkTheme : lightTheme;
    }
}

public static class ThemeUtility
{
    public static bool HasDarkLuminance(string themeName) =>
        themeName?.Contains("Dark", StringComparison.OrdinalIgnoreCase) == true;
}
