using System.Configuration;
using System.Windows;

namespace Zenretia.Nest
{
    /// <summary>
    /// How LayoutViewModel places the parts chosen in the part list (see <see cref="Settings.PlacePolicy"/>).
    /// </summary>
    public enum NestPlacePolicy
    {
        /// <summary>The layout's own quick placing of each part, inside the marker or next to it.</summary>
        InsideOrOuside,

        /// <summary>The nesting engine chosen in the nesting options (NestingViewModel.PlaceAsync).</summary>
        Nesting,
    }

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

        // The nesting options that NestingViewModel loads before a run and saves after the dialog.

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int MetalSheetStock
        {
            get => (int)this[nameof(MetalSheetStock)];
            set => this[nameof(MetalSheetStock)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int MaximumMetalSheetStock
        {
            get => (int)this[nameof(MaximumMetalSheetStock)];
            set => this[nameof(MaximumMetalSheetStock)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int NestQuality
        {
            get => (int)this[nameof(NestQuality)];
            set => this[nameof(NestQuality)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double LandingAllowance
        {
            get => (double)this[nameof(LandingAllowance)];
            set => this[nameof(LandingAllowance)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double BurnAllowance
        {
            get => (double)this[nameof(BurnAllowance)];
            set => this[nameof(BurnAllowance)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double PartSpacing
        {
            get => (double)this[nameof(PartSpacing)];
            set => this[nameof(PartSpacing)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UseDynamicQuality
        {
            get => (bool)this[nameof(UseDynamicQuality)];
            set => this[nameof(UseDynamicQuality)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double TargetAreaRatio
        {
            get => (double)this[nameof(TargetAreaRatio)];
            set => this[nameof(TargetAreaRatio)] = value;
        }

        /// <summary>
        /// How placing parts from the part list lays them: by the quick placing of the layout, or by the nesting engine.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("InsideOrOuside")]
        public NestPlacePolicy PlacePolicy
        {
            get => (NestPlacePolicy)this[nameof(PlacePolicy)];
            set => this[nameof(PlacePolicy)] = value;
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
