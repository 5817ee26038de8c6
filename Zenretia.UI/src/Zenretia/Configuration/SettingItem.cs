using System.ComponentModel;
using System.Configuration;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Configuration;

/// <summary>
/// One item of a settings page: it reads its setting from the settings object, restores the setting's default and
/// writes it back.
/// </summary>
public abstract class SettingItem : ReactiveObject
{
    protected SettingItem()
    {
    }

    /// <param name="key">The name of the setting the item shows.</param>
    /// <param name="label">The text shown beside the item.</param>
    /// <param name="showLabel">Whether the page shows <paramref name="label"/> beside the item.</param>
    protected SettingItem(string key, string label, bool showLabel)
    {
        Key = key;
        Label = label;
        ShowLabel = showLabel;
    }

    public string Key { get; init; } = string.Empty;

    public string Label { get; init; } = string.Empty;

    public bool ShowLabel { get; init; }

    protected static string GetKey(SettingItem item) => item.Key;

    public virtual void Initialize(SettingsBase settings)
    {
    }

    public virtual void Default(SettingsBase settings)
    {
    }

    public virtual void Apply(SettingsBase settings)
    {
    }
}

/// <summary>
/// An item that holds the value of one setting.
/// </summary>
public abstract partial class SettingItem<T> : SettingItem
{
    protected SettingItem(string key, string label, bool showLabel) : base(key, label, showLabel)
    {
    }

    [Reactive]
    public partial T? Value { get; set; }

    public override void Initialize(SettingsBase settings) => Value = (T?)settings.GetOrDefault(Key);

    public override void Default(SettingsBase settings)
    {
        var defaultValue = settings.Properties[Key]?.DefaultValue;
        Value = defaultValue is string text && typeof(T) != typeof(string)
            ? (T?)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text)
            : (T?)defaultValue;
    }

    public override void Apply(SettingsBase settings) => settings.SetPropertyValue(Key, Value);
}

public class SettingInput<T>(string key, string label) : SettingItem<T>(key, label, true);

public class SettingPassword(string key, string label) : SettingItem<string>(key, label, true);

public class SettingSwitch(string key, string label) : SettingItem<bool>(key, label, true);

public class SettingTimeNumber(string key, string label) : SettingItem<int>(key, label, true);

public class SettingUnitPrecision(string key, string label) : SettingItem<int>(key, label, true);

public abstract class SettingSelection<T>(string key, string label) : SettingItem<T>(key, label, true);

public abstract class SettingRadio<T>(string key, string label) : SettingItem<T>(key, label, true);

public class SettingGroup(string label) : SettingItem(string.Empty, label, true);

public static class SettingsBaseExtensions
{
    /// <summary>The setting's value, or null where the settings hold no setting of that name.</summary>
    public static object? GetOrDefault(this SettingsBase settings, string name) =>
        settings.Properties[name] is null ? null : settings[name];

    public static void SetPropertyValue(this SettingsBase settings, string name, object? value) => settings[name] = value;
}
