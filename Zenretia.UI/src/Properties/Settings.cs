using System.Configuration;

namespace Zenretia.UI.Properties;

/// <summary>
/// The user settings of the file dialogs (CommonDialogs): the folder each kind of file was last opened from or saved to.
/// </summary>
public sealed class Settings : ApplicationSettingsBase
{
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string DxfFileDirectory
    {
        get => (string)this[nameof(DxfFileDirectory)];
        set => this[nameof(DxfFileDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string DxfImportDirectory
    {
        get => (string)this[nameof(DxfImportDirectory)];
        set => this[nameof(DxfImportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string MarkerFileDirectory
    {
        get => (string)this[nameof(MarkerFileDirectory)];
        set => this[nameof(MarkerFileDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string MaterialExportDirectory
    {
        get => (string)this[nameof(MaterialExportDirectory)];
        set => this[nameof(MaterialExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string MaterialImportDirectory
    {
        get => (string)this[nameof(MaterialImportDirectory)];
        set => this[nameof(MaterialImportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string NestFileDirectory
    {
        get => (string)this[nameof(NestFileDirectory)];
        set => this[nameof(NestFileDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string NestFolderDirectory
    {
        get => (string)this[nameof(NestFolderDirectory)];
        set => this[nameof(NestFolderDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string PatternFileDirectory
    {
        get => (string)this[nameof(PatternFileDirectory)];
        set => this[nameof(PatternFileDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string PdfExportDirectory
    {
        get => (string)this[nameof(PdfExportDirectory)];
        set => this[nameof(PdfExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string PdfImportDirectory
    {
        get => (string)this[nameof(PdfImportDirectory)];
        set => this[nameof(PdfImportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string PieceInfoExportDirectory
    {
        get => (string)this[nameof(PieceInfoExportDirectory)];
        set => this[nameof(PieceInfoExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string PointDataExportDirectory
    {
        get => (string)this[nameof(PointDataExportDirectory)];
        set => this[nameof(PointDataExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string PomExportDirectory
    {
        get => (string)this[nameof(PomExportDirectory)];
        set => this[nameof(PomExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string PomImportDirectory
    {
        get => (string)this[nameof(PomImportDirectory)];
        set => this[nameof(PomImportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string RuleExportDirectory
    {
        get => (string)this[nameof(RuleExportDirectory)];
        set => this[nameof(RuleExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string RuleImportDirectory
    {
        get => (string)this[nameof(RuleImportDirectory)];
        set => this[nameof(RuleImportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string SizeExportDirectory
    {
        get => (string)this[nameof(SizeExportDirectory)];
        set => this[nameof(SizeExportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string SizeImportDirectory
    {
        get => (string)this[nameof(SizeImportDirectory)];
        set => this[nameof(SizeImportDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string ZenretiaFileDirectory
    {
        get => (string)this[nameof(ZenretiaFileDirectory)];
        set => this[nameof(ZenretiaFileDirectory)] = value;
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string ZenretiaSaveDirectory
    {
        get => (string)this[nameof(ZenretiaSaveDirectory)];
        set => this[nameof(ZenretiaSaveDirectory)] = value;
    }
}
