using System.Configuration;
using System.Windows;

namespace Zenretia.Nest
{
    /// <summary>
    /// The user's settings: theme, language and the upgrade flag that App reads at its start.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get => (bool)this[nameof(UpgradeRequired)];
            set => this[nameof(UpgradeRequired)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Theme
        {
            get => (int)this[nameof(Theme)];
            set => this[nameof(Theme)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Language
        {
            get => (int)this[nameof(Language)];
            set => this[nameof(Language)] = value;
        }
    }

    /// <summary>
    /// The layout of the main window: part list width, auto-save interval, view sizes.
    /// </summary>
    public sealed class LayoutSettings : ApplicationSettingsBase
    {
        public static LayoutSettings Default { get; } = (LayoutSettings)Synchronized(new LayoutSettings());

        [UserScopedSetting]
        [DefaultSettingValue("250")]
        public GridLength PartListWidth
        {
            get => (GridLength)this[nameof(PartListWidth)];
            set => this[nameof(PartListWidth)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("00:05:00")]
        public TimeSpan AutoSaveInterval
        {
            get => (TimeSpan)this[nameof(AutoSaveInterval)];
            set => this[nameof(AutoSaveInterval)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("450")]
        public double BigViewAreaSize
        {
            get => (double)this[nameof(BigViewAreaSize)];
            set => this[nameof(BigViewAreaSize)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int DecimalPlaces
        {
            get => (int)this[nameof(DecimalPlaces)];
            set => this[nameof(DecimalPlaces)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public int GridColumns
        {
            get => (int)this[nameof(GridColumns)];
            set => this[nameof(GridColumns)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ViewMode
        {
            get => (int)this[nameof(ViewMode)];
            set => this[nameof(ViewMode)] = value;
        }
    }

    /// <summary>
    /// The viewer's settings, upgraded and saved with the others.
    /// </summary>
    public sealed class ViewerSettings : ApplicationSettingsBase
    {
        public static ViewerSettings Default { get; } = (ViewerSettings)Synchronized(new ViewerSettings());
    }
}
