using System.Windows;
using System.Windows.Controls;

namespace Zenretia.Configuration;

public class SettingItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate? SettingSwitchTemplate { get; set; }

    public DataTemplate? BackupSettingGroupTemplate { get; set; }

    public DataTemplate? SettingInputTemplate { get; set; }

    public DataTemplate? SettingTimeNumberTemplate { get; set; }

    public DataTemplate? SettingSelectionTemplate { get; set; }

    public DataTemplate? SettingRadioTemplate { get; set; }

    public DataTemplate? SettingSelectionWithConverterTemplate { get; set; }

    public DataTemplate? SettingLabelTemplate { get; set; }

    public DataTemplate? SettingButtonTemplate { get; set; }

    public DataTemplate? SettingFolderPickerTemplate { get; set; }

    public DataTemplate? SettingPasswordTemplate { get; set; }

    public DataTemplate? SettingHiveConnectionTemplate { get; set; }

    public DataTemplate? SettingLengthTemplate { get; set; }

    public DataTemplate? SettingUnitPrecisionTemplate { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        Type type = item.GetType();
        if (type == typeof(SettingSwitch))
        {
            return SettingSwitchTemplate;
        }

        if (type == typeof(SettingGroup))
        {
            return BackupSettingGroupTemplate;
        }

        if (type == typeof(SettingLabel))
        {
            return SettingLabelTemplate;
        }

        if (type == typeof(SettingButton))
        {
            return SettingButtonTemplate;
        }

        if (type == typeof(SettingSelectionWithConverter))
        {
            return SettingSelectionWithConverterTemplate;
        }

        if (type == typeof(SettingFolderPicker))
        {
            return SettingFolderPickerTemplate;
        }

        if (type == typeof(SettingHiveConnectionItem))
        {
            return SettingHiveConnectionTemplate;
        }

        if (type == typeof(SettingPassword))
        {
            return SettingPasswordTemplate;
        }

        if (type == typeof(SettingLength))
        {
            return SettingLengthTemplate;
        }

        if (type == typeof(SettingUnitPrecision))
        {
            return SettingUnitPrecisionTemplate;
        }

        if (type == typeof(SettingTimeNumber))
        {
            return SettingTimeNumberTemplate;
        }

        Type? baseType = type.BaseType;
        Type? baseDefinition = baseType is { IsGenericType: true } ? baseType.GetGenericTypeDefinition() : null;
        if (baseDefinition == typeof(SettingInput<>))
        {
            return SettingInputTemplate;
        }

        if (baseDefinition == typeof(SettingSelection<>))
        {
            return SettingSelectionTemplate;
        }

        if (baseDefinition == typeof(SettingRadio<>))
        {
            return SettingRadioTemplate;
        }

        return null;
    }
}
