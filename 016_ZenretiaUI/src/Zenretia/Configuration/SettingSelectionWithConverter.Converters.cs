using System.Configuration;

namespace Zenretia.Configuration;

public partial class SettingSelectionWithConverter
{
    /// <summary>Reads the setting of a key as the value that the selected item's Value holds.</summary>
    public Func<SettingsBase, string, object> Convert { get; init; }

    /// <summary>Writes the selected item's Value to the setting of a key.</summary>
    public Action<SettingsBase, string, object?> Update { get; init; }
}
