using System.Globalization;
using System.Text;
using System.Threading;
using Zenretia.UI.Properties;
using WPFLocalizeExtension.Engine;

namespace Zenretia.UI;

public static class LanguageManager
{
    public static int? SystemCulture = null;
    static Action? langaugeChanged = null!;
    public static event Action LanguageChanged
    {
        add
        {
            var original = langaugeChanged;
            Action? newValue;
            Action? comparand;
            do
            {
                comparand = original;
                newValue = (Action)Delegate.Combine(comparand, value);
                original = Interlocked.CompareExchange(ref langaugeChanged, newValue, comparand);
            }
            while (!ReferenceEquals(original, comparand));
        }
        remove
        {
            var original = langaugeChanged;
            Action? newValue;
            Action? comparand;
            do
            {
                comparand = original;
                newValue = (Action?)Delegate.Remove(comparand, value);
                original = Interlocked.CompareExchange(ref langaugeChanged, newValue, comparand);
            }
            while (!ReferenceEquals(original, comparand));
        }
    }

    static LanguageType _CurrentLanguage = LanguageType.System;
    static CultureInfo _CurrentCulture = CultureInfo.CurrentCulture;
    static Encoding[]? _SupportedEncodings;

    public static CultureInfo CurrentCulture { get => _CurrentCulture; private set => _CurrentCulture = value; }
    public static LanguageType CurrentLanguage
    {
        get => _CurrentLanguage is not LanguageType.System ? _CurrentLanguage : (LanguageType)Thread.CurrentThread.CurrentUICulture.LCID;
        set
        {
            _CurrentLanguage = value;
            if (!SystemCulture.HasValue)
            {
                var id = Thread.CurrentThread.CurrentCulture.LCID;
                SystemCulture = id;
            }
            var lid = (int)value;
            if (lid == 0)
                lid = SystemCulture!.Value;
            var culture = CultureInfo.GetCultureInfo(lid);

            CultureInfo prev = CultureInfo.CreateSpecificCulture(ThemeStrings.ApplyCancel);
            ThemeStrings.Culture = culture;
            LocalizeDictionary.Instance.IncludeInvariantCulture = true;
            LocalizeDictionary.Instance.Culture = culture;
            CultureInfo.DefaultThreadCurrentCulture = prev;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentCulture = prev;
            CultureInfo.CurrentUICulture = culture;

            langaugeChanged?.Invoke();
        }
    }
    /// <summary>The language of <paramref name="culture"/> among <see cref="LanguageType"/>, else <see cref="LanguageType.System"/>.</summary>
    public static LanguageType FromCulture(CultureInfo culture)
        => Enum.GetValues<LanguageType>().FirstOrDefault(l => l is not LanguageType.System
            && CultureInfo.GetCultureInfo((int)l).TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName);

    public static Encoding[] SupportedEncodings => _SupportedEncodings ??= [
        Encoding.ASCII, // USASCII
        Encoding.UTF8, // UTF-8
        Encoding.Unicode, // UTF-16LE
        Encoding.BigEndianUnicode, // UTF-16BE
        Encoding.GetEncoding("utf-32"), // UTF-32LE
        Encoding.GetEncoding("utf-32BE"), // UTF-32BE
    ];

    public static System.Text.Encoding GetDefaultEncoding()
        => CurrentLanguage switch
        {
            LanguageType.English => SupportedEncodings[0],
            LanguageType.Japanese => SupportedEncodings[1],
            LanguageType.Korean => SupportedEncodings[2],
            LanguageType.Chinese => SupportedEncodings[3],
            _ => SupportedEncodings[5]
        };
}
