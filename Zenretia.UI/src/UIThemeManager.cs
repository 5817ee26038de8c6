using System.Threading;
using ActiproSoftware.Windows.Media;
using ActiproSoftware.Windows.Themes;

namespace Zenretia.UI;

public static class UIThemeManager
{
    static UIThemeManager()
    {
        ThemeManager.AreNativeThemesEnabled = true;
    }
    static Action? themeChanged;
    static UITheme _CurrentTheme;

    static bool IsFirstExecution { get; set; } = false;
    public static event Action ThemeChanged
    {
        add
        {
            var original = themeChanged;
            Action? newValue;
            Action? comparand;
            do
            {
                comparand = original;
                newValue = (Action)Delegate.Combine(comparand, value);
                original = Interlocked.CompareExchange(ref themeChanged, newValue, comparand);
            }
            while (!ReferenceEquals(original, comparand));
        }
        remove
        {
            var original = themeChanged;
            Action? newValue;
            Action? comparand;
            do
            {
                comparand = original;
                newValue = (Action?)Delegate.Remove(comparand, value);
                original = Interlocked.CompareExchange(ref themeChanged, newValue, comparand);
            }
            while (!ReferenceEquals(original, comparand));
        }
    }

    public static UITheme CurrentTheme
    {
        get => _CurrentTheme;
        set
        {
            if (_CurrentTheme != value || !IsFirstExecution)
            {
                IsFirstExecution = true;
                _CurrentTheme = value;
                try
                {
                    ThemeManager.BeginUpdate();
                    if (_CurrentTheme is UITheme.System)
                        ThemeManager.RegisterAutomaticThemes("Actipro.Wpf.Themes.ExpressionDark.xaml", "/Actipro.Wpf.Themes.ExpressionDark;component/Theme.ExpressionDark.xaml", "Actipro.Wpf.Themes.ExpressionDark.xaml");
                    else
                    {
                        ThemeManager.UnregisterAutomaticThemes();
                        ThemeManager.CurrentTheme = _CurrentTheme.ToString();
                    }
                    ImageProvider.Default.ChromaticAdaptationMode = IsDarkTheme ? ImageChromaticAdaptationMode.DarkThemes : ImageChromaticAdaptationMode.Always;
                }
                finally
                {
                    ThemeManager.EndUpdate();
                    themeChanged?.Invoke();
                }
            }
        }
    }
    public static bool IsDarkTheme { get => ThemeUtility.HasDarkLuminance(ThemeManager.CurrentTheme); }
}
