using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using Zenretia.Nest.Models.Nesting;
using Zenretia.UI.Configurations;

namespace Zenretia.Nest.Configurations;

/// <summary>
/// Application settings
/// </summary>
public class AppSettings
{
    private static readonly string _configPath;
    private static readonly JsonSerializerOptions _jsonOptions;

    public VersionSettings? Version { get; set; }
    public ThemeSettings? Theme { get; set; }
    public LanguageSettings? Language { get; set; }
    public WindowSettings? Window { get; set; }
    [JsonIgnore]
    public NestingSettings Nesting { get; set; } = new();
    public WorkspaceSettings? Workspace { get; set; }

    private static string GetConfigPath()
    {
        var dirPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "AlbeRen",
            "Zenretia.Nest");

        Directory.CreateDirectory(dirPath);

        return Path.Combine(dirPath, "Zenretia.Nest.json");
    }

    public void Save()
    {
        try
        {
            var json = JsonSerializer.Serialize(this, _jsonOptions);

            // Save to roaming directory
            File.WriteAllText(_configPath, json);

            Debug.WriteLine(string.Format("Saved: {0}", _configPath), "Save Settings");
        }
        catch (Exception ex)
        {
            MessageBox.Show($"Exception: {ex}", "Save Settings");
            throw;
        }
    }

    public void Reset()
    {
        try
        {
            Debug.WriteLine("Reset", "Reset Settings");
            Theme = new()
            {
                ThemeName = null,
            };
            Language = new()
            {
                Culture = null,
            };
            Window = new()
            {
                Left = 100,
                Top = 100,
                Width = 1280,
                Height = 720,
                WindowState = "Normal",
            };
            Nesting = new();
            (Workspace ??= new()).Reset();
            Save();
            Debug.WriteLine("Reset completed", "Reset Settings");
        }
        catch (Exception ex)
        {
            MessageBox.Show($"Exception: {ex}", "Reset Settings");
            throw;
        }
    }

    static AppSettings()
    {
        _configPath = GetConfigPath();
        _jsonOptions = new JsonSerializerOptions { WriteIndented = true };
    }
}

/// <summary>
/// Version settings
/// </summary>
public class VersionSettings
{
    public string? CurrentVersion { get; set; }
    public string? LastCheckVersion { get; set; }
    public DateTime? LastCheckDate { get; set; }
    public DateTime? UpdatedDate { get; set; }
}

/// <summary>
/// Theme settings
/// </summary>
public class ThemeSettings
{
    public string? ThemeName { get; set; }
}

/// <summary>
/// Language settings
/// </summary>
public class LanguageSettings
{
    public string? Culture { get; set; }
}

public class MarkerSettings
{
    public double Width { get; set; } = 2.54;
    public string WidthUnit { get; set; } = "cm";
    public double MaxLength { get; set; } = 270;
    public string MaxLengthUnit { get; set; } = "cm";
    public double Margin { get; set; } = 1.27;
    public string MarginUnit { get; set; } = "cm";
}

/// <summary>
/// Nesting settings
/// </summary>
public class NestingSettings
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public NestingEngineTypes EngineTypes { get; set; } = NestingEngineTypes.NFP;
}

public class WorkspaceSettings
{
    public bool ShowPieceName { get; set; } = true;
    public bool ShowSizeName { get; set; } = true;
    public bool ShowMaterial { get; set; } = false;
    public bool ShowQuantity { get; set; } = false;
    public bool ShowGrainLine { get; set; } = true;
    public bool ShowSewLine { get; set; } = true;
    public bool ShowInternalLine { get; set; } = false;
    public bool ShowInternalCuts { get; set; } = false;
    public bool ShowBuffer { get; set; } = false;
    public bool ShowNotch { get; set; } = false;
    public bool ShowDrillHole { get; set; } = false;
    public bool ShowAnnotation { get; set; } = false;
    public bool ShowRuler { get; set; } = true;

    public void Reset()
    {
        ShowPieceName = true;
        ShowSizeName = true;
        ShowMaterial = false;
        ShowQuantity = false;
        ShowGrainLine = true;
        ShowSewLine = false;
        ShowInternalLine = false;
        ShowInternalCuts = false;
        ShowBuffer = false;
        ShowNotch = false;
        ShowDrillHole = false;
        ShowAnnotation = false;
        ShowRuler = true;
    }
}
