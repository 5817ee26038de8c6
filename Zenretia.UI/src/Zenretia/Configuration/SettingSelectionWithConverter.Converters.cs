using System.Configuration;

namespace Zenretia.Configuration;

public partial class SettingSelectionWithConverter
{
    /// <summary>Reads the setting of a key as the value that the selected item's Value holds.</summary>
    public Func<SettingsBase, string, object> Convert { get; init; }

    /// <summary>Writes the selected item's Value to the setting of a key.</summary>
    public Action<SettingsBase, string, object?> Update { get; init; }

    /// <summary>Selects the item whose Value is the setting's default.</summary>
    public override void Default(SettingsBase settings)
    {
        var defaultValue = settings.Properties[Key]?.DefaultValue?.ToString();
        SelectedItem = Items.FirstOrDefault(item => item.GetType().GetProperty("Value")?.GetValue(item)?.ToString() == defaultValue) ?? SelectedItem;
    }
}
