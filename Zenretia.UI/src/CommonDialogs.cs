using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Zenretia.UI.Properties;

namespace Zenretia.UI;

public static class CommonDialogs
{
    #region Input Files
    public static string? OpenZenretiaDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.ZenretiaFileDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.DefaultExt = "zenretia";
                dlg.Filter = Strings.ZenretiaFiles + " (*.zenretia)|*.zenretia";
                dlg.InitialDirectory = base_path;
                dlg.RestoreDirectory = true;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.ZenretiaFileDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? OpenPatternDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.PatternFileDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.DefaultExt = "zenretia";
                dlg.Filter = Strings.PatternFiles + " (*.zenretia)|*.zenretia";
                dlg.InitialDirectory = base_path;
                dlg.RestoreDirectory = true;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.PatternFileDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string[]? OpenMarkerDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.MarkerFileDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.DefaultExt = "zenretia";
                dlg.Filter = Strings.ZenretiaFiles + " (*.zenretia)|*.zenretia";
                dlg.InitialDirectory = base_path;
                dlg.Multiselect = true;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.MarkerFileDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileNames;
            }
            break;
        }
        return null;
    }
    public static string? ImportDxfDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.DxfImportDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.Title = Strings.ImportDxf;
                dlg.Filter = Strings.DxfFiles + " (*.MAS; *.DXF)|*.MAS;*.DXF|" + Strings.AllFiles + " (*.*)|*.*";
                dlg.InitialDirectory = base_path;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.DxfImportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ImportPDFDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.PdfImportDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.Title = Strings.ImportPdf;
                dlg.Filter = Strings.PdfFiles + " (*.pdf)|*.pdf";
                dlg.InitialDirectory = base_path;
                dlg.RestoreDirectory = true;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.PdfImportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ImportSizeLibraryDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.SizeImportDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.Title = Strings.ImportSizeLibrary;
                dlg.Filter = Strings.SizeFiles + " (*.size)|*.size";
                dlg.InitialDirectory = base_path;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.SizeImportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ImportMaterialLibraryDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.MaterialImportDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.Title = Strings.ImportMaterialLibrary;
                dlg.Filter = Strings.MaterialFiles + " (*.material)|*.material";
                dlg.InitialDirectory = base_path;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.MaterialImportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ImportRuleLibraryDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.RuleImportDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.Title = Strings.ImportRuleLibrary;
                dlg.Filter = Strings.RuleFiles + " (*.rule)|*.rule";
                dlg.InitialDirectory = base_path;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.RuleImportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string[]? ImportDesignLibraryDialog()
    {
        var dlg = new OpenFileDialog();
        dlg.Title = Strings.ImportDesignLibrary;
        dlg.DefaultExt = "design";
        dlg.Filter = Strings.DesignFiles + " (*.design)|*.design";
        dlg.Multiselect = true;
        bool? result = dlg.ShowDialog(TopWindow);
        if (result == true)
        {
            return dlg.FileNames;
        }
        else
        {
            return null;
        }
    }
    public static string[]? ImportCurveRulerLibraryDialog()
    {
        var dlg = new OpenFileDialog();
        dlg.Title = Strings.ImportCurveRulerLibrary;
        dlg.DefaultExt = "albc";
        dlg.Filter = Strings.CurveRulerFiles + " (*.albc)|*.albc";
        dlg.Multiselect = true;
        bool? result = dlg.ShowDialog(TopWindow);
        if (result == true)
        {
            return dlg.FileNames;
        }
        else
        {
            return null;
        }
    }
    public static string? ImportPOMDataDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.PomImportDirectory, null, null);
        OpenFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFileDialog();
                dlg.Title = Strings.ImportPOMData;
                dlg.Filter = Strings.CsvFiles + " (*.csv)|*.csv";
                dlg.InitialDirectory = base_path;
                dlg.RestoreDirectory = true;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.PomImportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    #endregion
    #region Output Files
    public static string? SaveZenretiaDialog(string? fileName = null)
    {
        var base_path = DefaultDirectory(Settings.Default.ZenretiaSaveDirectory, fileName, null);
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                fileName = UniqueFileName(base_path, ".zenretia", fileName);
                dlg = new SaveFileDialog();
                dlg.Filter = Strings.ZenretiaFiles + " (*.zenretia)|*.zenretia";
                dlg.InitialDirectory = base_path;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.ZenretiaSaveDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? SaveNestDialog(string? fileName = null, string? initialDirectory = null)
    {
        initialDirectory = DefaultDirectory(Settings.Default.NestFileDirectory, fileName, initialDirectory);

        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                fileName = UniqueFileName(initialDirectory, ".nest", fileName);
                dlg = new SaveFileDialog();
                dlg.Filter = Strings.NestFiles + " (*.nest)|*.nest";
                dlg.InitialDirectory = initialDirectory;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.NestFileDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ExportDxfDialog(string? fileName = null, string? initialDirectory = null)
    {
        initialDirectory = DefaultDirectory(Settings.Default.DxfFileDirectory, fileName, initialDirectory);

        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                fileName = UniqueFileName(initialDirectory, ".dxf", fileName);
                dlg = new SaveFileDialog();
                dlg.Title = Strings.DxfFiles;
                dlg.Filter = Strings.DxfFiles + " (*.MAS; *.DXF)|*.MAS;*.DXF";
                dlg.InitialDirectory = initialDirectory;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.DxfFileDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ExportPDFDialog(string? fileName = null)
    {
        var base_path = DefaultDirectory(Settings.Default.PdfExportDirectory, fileName, null);
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                fileName = UniqueFileName(base_path, ".pdf", fileName);
                dlg = new SaveFileDialog();
                dlg.Title = Strings.ExportPdf;
                dlg.Filter = Strings.PdfFiles + " (*.pdf)|*.pdf";
                dlg.InitialDirectory = base_path;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.PdfExportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ExportSizeLibraryDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.SizeExportDirectory, null, null);
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                var fileName = UniqueFileName(base_path, ".size", Strings.SizeFiles);
                dlg = new SaveFileDialog();
                dlg.Title = Strings.ExportSizeLibrary;
                dlg.Filter = Strings.SizeFiles + " (*.size)|*.size";
                dlg.InitialDirectory = base_path;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.SizeExportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ExportMaterialLibraryDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.MaterialExportDirectory, null, null);
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                var fileName = UniqueFileName(base_path, ".material", Strings.MaterialFiles);
                dlg = new SaveFileDialog();
                dlg.Title = Strings.ExportMaterialLibrary;
                dlg.Filter = Strings.MaterialFiles + " (*.material)|*.material";
                dlg.InitialDirectory = base_path;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.MaterialExportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ExportRuleLibraryDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.RuleExportDirectory, null, null);
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                var fileName = UniqueFileName(base_path, ".rule", Strings.RuleFiles);
                dlg = new SaveFileDialog();
                dlg.Title = Strings.ExportRuleLibrary;
                dlg.Filter = Strings.RuleFiles + " (*.rule)|*.rule";
                dlg.InitialDirectory = base_path;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.RuleExportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ExportDesignLibraryDialog()
    {
        var dlg = new SaveFileDialog();
        dlg.Title = Strings.ExportDesignLibrary;
        dlg.DefaultExt = "design";
        dlg.Filter = Strings.DesignFiles + " (*.design)|*.design";
        dlg.FileName = "Design";
        bool? result = dlg.ShowDialog(TopWindow);
        if (result == true)
        {
            return dlg.FileName;
        }
        else
        {
            return null;
        }
    }
    public static string? ExportCurveRulerLibraryDialog()
    {
        var dlg = new SaveFileDialog();
        dlg.Title = Strings.ExportCurveRulerLibrary;
        dlg.DefaultExt = "albc";
        dlg.Filter = Strings.CurveRulerFiles + " (*.albc)|*.albc";
        dlg.OverwritePrompt = true;
        dlg.FileName = "CurveRuler";
        bool? result = dlg.ShowDialog(TopWindow);
        if (result == true)
        {
            return dlg.FileName;
        }
        else
        {
            return null;
        }
    }
    public static string? ExportPOMDataDialog(string? fileName = null)
    {
        var base_path = DefaultDirectory(Settings.Default.PomExportDirectory, fileName, null);
        var namePart = string.IsNullOrWhiteSpace(fileName) ? string.Empty : Path.GetFileNameWithoutExtension(fileName);
        var initialFileName = string.IsNullOrWhiteSpace(namePart) ? string.Empty : $"{namePart}_{Strings._POMData}.csv";
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new SaveFileDialog();
                dlg.Title = Strings.ExportPOMData;
                dlg.Filter = Strings.CsvFiles + " (*.csv)|*.csv";
                dlg.InitialDirectory = base_path;
                dlg.FileName = initialFileName;
                dlg.DefaultExt = ".csv";
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.PomExportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                var name = Path.GetFileNameWithoutExtension(dlg.FileName);
                var baseName = string.IsNullOrWhiteSpace(name) ? initialFileName : name;
                var extension = Path.GetExtension(dlg.FileName).ToLowerInvariant();
                if (string.IsNullOrWhiteSpace(extension))
                {
                    var filterIndex = dlg.FilterIndex;
                    if (filterIndex == 2)
                    {
                        extension = ".txt";
                    }
                    else if (filterIndex == 3)
                    {
                        extension = ".tsv";
                    }
                    else
                    {
                        extension = ".csv";
                    }
                }
                var directory = Path.GetDirectoryName(dlg.FileName) ?? base_path;
                if (string.Equals(extension, ".txt"))
                {
                    return Path.Combine(directory, baseName + ".txt");
                }
                else if (string.Equals(extension, ".tsv"))
                {
                    return Path.Combine(directory, baseName + ".tsv");
                }
                return Path.Combine(directory, baseName + ".csv");
            }
            break;
        }
        return null;
    }
    public static string? ExportPointDataDialog()
    {
        var base_path = DefaultDirectory(Settings.Default.PointDataExportDirectory, null, null);
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                var fileName = UniqueFileName(base_path, ".csv", "PointData");
                dlg = new SaveFileDialog();
                dlg.Title = Strings.ExportCurveRulerLibrary;
                dlg.Filter = Strings.CsvFiles + " (*.csv)|*.csv";
                dlg.InitialDirectory = base_path;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.PointDataExportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    public static string? ExportPieceInfoDialog(string? fileName = null)
    {
        var base_path = DefaultDirectory(Settings.Default.PieceInfoExportDirectory, fileName, null);
        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                fileName = UniqueFileName(base_path, ".txt", fileName);
                dlg = new SaveFileDialog();
                dlg.Title = Strings.ExportPieceInfo;
                dlg.Filter = Strings.TextFiles + " (*.txt)|*.txt";
                dlg.InitialDirectory = base_path;
                dlg.FileName = fileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.PieceInfoExportDirectory = Path.GetDirectoryName(dlg.FileName)!;
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    #endregion
    #region Folder Selection
    public static string? SelectDxfFolderDialog(string? fileName = null, string? initialDirectory = null)
    {
        initialDirectory = DefaultDirectory(Settings.Default.DxfFileDirectory, fileName, initialDirectory);

        OpenFolderDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFolderDialog();
                dlg.Title = Strings.DxfFiles;
                dlg.InitialDirectory = initialDirectory;
                result = dlg.ShowDialog();
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.DxfFileDirectory = dlg.FolderName;
                return dlg.FolderName;
            }
            break;
        }
        return null;
    }
    public static string? SelectNestFolderDialog(string? fileName = null, string? initialDirectory = null)
    {
        initialDirectory = DefaultDirectory(Settings.Default.NestFolderDirectory, fileName, initialDirectory);

        OpenFolderDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                dlg = new OpenFolderDialog();
                dlg.Title = Strings.NestFiles;
                dlg.InitialDirectory = initialDirectory;
                result = dlg.ShowDialog();
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                Settings.Default.NestFolderDirectory = dlg.FolderName;
                return dlg.FolderName;
            }
            break;
        }
        return null;
    }
    #endregion
    #region Directories
    public static string NestFolderDirectory => Settings.Default.NestFolderDirectory;
    public static string ExportDxfDirectory => DefaultDirectory(Settings.Default.DxfFileDirectory, null, null);
    static string DefaultDirectory(string? initialDirectory, string? fileName = null, string? directory = null)
    {
        if (Directory.Exists(directory))
        {
            return directory;
        }

        if (string.IsNullOrWhiteSpace(initialDirectory) || !Directory.Exists(initialDirectory))
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                if (Directory.Exists(Path.GetDirectoryName(fileName)))
                {
                    return Path.GetDirectoryName(fileName)!;
                }
            }

            var arguments = Environment.GetCommandLineArgs();
            if (arguments is not null && arguments.Length == 2)
            {
                if (Directory.Exists(Path.GetDirectoryName(arguments[1])))
                {
                    return Path.GetDirectoryName(arguments[1])!;
                }
            }

            initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        return initialDirectory;
    }
    static string UniqueFileName(string directory, string extension, string? name = null)
    {
        if (name == null)
        {
            var arguments = Environment.GetCommandLineArgs();
            if (arguments is not null && arguments.Length == 2)
            {
                name = Path.GetFileNameWithoutExtension(arguments[1]);
            }
            else
            {
                return string.Empty;
            }
        }
        else
        {
            name = Path.GetFileNameWithoutExtension(name);
        }

        if (!File.Exists(Path.Combine(directory, name + extension)))
        {
            return name;
        }

        var index = 2;
        while (File.Exists(Path.Combine(directory, $"{name} ({index}){extension}")))
        {
            index++;
        }
        return $"{name} ({index})";
    }
    static Window? TopWindow => Application.Current.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive, Application.Current.MainWindow);
    #endregion
    #region Filename
    public static string? SaveSwarmInputJsonFileDialog(string? FileName = null, string? InitialDirectory = null)
    {
        InitialDirectory = DefaultDirectory(Settings.Default.NestFileDirectory, FileName, InitialDirectory);

        SaveFileDialog? dlg = null;
        bool? result;

        bool pass;
        while (true)
        {
            do
            {
                FileName = UniqueFileName(InitialDirectory, ".json", FileName);
                dlg = new SaveFileDialog();
                dlg.Title = "Swarm Input";
                dlg.Filter = Strings.JsonFiles + " (*.json)|*.json";
                dlg.InitialDirectory = InitialDirectory;
                dlg.FileName = FileName;
                result = dlg.ShowDialog(TopWindow);
                pass = result == true;
            } while (false);
            if (pass == true)
            {
                return dlg.FileName;
            }
            break;
        }
        return null;
    }
    #endregion
}
