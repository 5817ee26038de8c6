using System.Configuration;
using Zenretia.Common;

namespace Zenretia.Windows.Classes;

/// <summary>
/// The user settings that the WPF extensions read by name: the display unit chosen in the main window.
/// </summary>
public sealed class ZenretiaSettings : ApplicationSettingsBase
{
    public static ZenretiaSettings Default { get; } = (ZenretiaSettings)Synchronized(new ZenretiaSettings());

    [UserScopedSetting]
    [DefaultSettingValue("mm")]
    public DisplayUnit windows_MainWindow_DisplayUnitCombobox_SelectedItem
    {
        get => (DisplayUnit)this[nameof(windows_MainWindow_DisplayUnitCombobox_SelectedItem)];
        set => this[nameof(windows_MainWindow_DisplayUnitCombobox_SelectedItem)] = value;
    }
}
