using Zenretia.Common.Exceptions;
using System.Windows.Input;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.DocumentManagement;
using Microsoft.Win32;
using Notification.Core;
using ReactiveUI;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.IO;
using Zenretia.Nest.Models;
using Zenretia.SystemEx;

namespace Zenretia.Nest.ViewModels;

public partial class MainViewModel : ReactiveObject, IDisposable
{
    #region SaveAllMarker
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    // ReSharper disable once UnusedMethodReturnValue.Local
    private bool SaveAllMarker()
    {
        if (Project is null) return false;
        if (!Project.Markers.IsEditor) return false;
        if (!Project.Markers.CanSave) return false;

        var cursor = new WaitCursor();
        var tempFiles = Project.Markers.ToDictionary(m => m, _ => Path.GetTempFileName());
        foreach (var marker in Project.Markers)
        {
            if (marker.Save(tempFiles[marker])) continue;
            cursor.Dispose();
            MessageBox.Show(Resources.Strings.SaveFailed + Resources.Strings.SaveFailedDetail, Resources.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }

        foreach (var marker in Project.Markers)
        {
            var fileName = marker.FullPath;
            File.Delete(fileName);
            File.Move(tempFiles[marker], fileName);
            marker.LastWriteTime = File.GetLastWriteTime(fileName);
            AddRecentFile(fileName);
        }

        documentWorkspaces.Values.ForEach(w => w.IsModify = false);
        cursor.Dispose();
        return true;
    }
    #endregion

    #region SaveMarker
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    public bool SaveMarker(WorkspaceViewModel? work = null)
    {
        work ??= CurrentWork;
        var marker = work?.Marker;
        if (marker is null) return false;
        if (!marker.Place.IsEditor) return false;
        if (!marker.Place.CanSave) return false;

        var cursor = new WaitCursor();
        var tempFile = Path.GetTempFileName();
        if (!marker.Save(tempFile))
        {
            cursor.Dispose();
            MessageBox.Show(Resources.Strings.SaveFailed + Resources.Strings.SaveFailedDetail, Resources.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }

        var fileName = marker.FullPath;
        File.Delete(fileName);
        File.Move(tempFile, fileName);
        marker.LastWriteTime = File.GetLastWriteTime(fileName);
        AddRecentFile(fileName);
        work!.IsModify = false;
        cursor.Dispose();
        return true;

    }
    #endregion

    #region SaveAsMarker
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    public void SaveAsMarker()
    {
        var marker = CurrentWork?.Marker;
        if (marker is null) return;
        var fileName = FileNameUtility.Export(CurrentWork!.Marker!.Name + "", CurrentWork.Marker!.SavePath);
        if(fileName is null) return;
        if (!marker.Place.CanSave) return;
        var cursor = new WaitCursor();
        var previousName = marker.Name;
        var tempFile = Path.GetTempFileName();
        marker.Name = Path.GetFileNameWithoutExtension(fileName);
        if (!marker.Save(tempFile))
        {
            marker.Name = previousName;
            cursor.Dispose();
            MessageBox.Show(Resources.Strings.SaveFailed + Resources.Strings.SaveFailedDetail, Resources.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        File.Delete(fileName);
        File.Move(tempFile, fileName);
        marker.SavePath = Path.GetDirectoryName(fileName);
        marker.LastWriteTime = File.GetLastWriteTime(fileName);
        AddRecentFile(fileName);
        CurrentWork.DockingItem.Title = marker.Name;
        CurrentWork.IsModify = false;
        UpdateTitle();
        cursor.Dispose();
    }
    #endregion

    #region RemoveDocument2
    [ReactiveCommand(CanExecute = "NotBusy")]
    private void RemoveDocument2(IDocumentReference content)
    {
        var path = content.Location.LocalPath;
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            Backstage.RecentDocumentManager.Documents.Remove(content);
            throw new ZenretiaException($"{Resources.Strings.SelectUnsupportedFormat}\n{path}", Resources.Strings.UnsupportedFormat);
        }

        Open(new[] { path });
        if (Backstage.IsOpen) Backstage.IsOpen = false;
    }
    #endregion

    #region ResetDocumentView
    [ReactiveCommand(CanExecute = "NotBusy")]
    private void ResetDocumentView()
    {
        Backstage.RecentDocumentManager.Documents.Clear();
    }
    #endregion

    #region ExportFile
    [ReactiveCommand(CanExecute = "HasPlace")]
    private bool ExportFile(FileType? type)
    {
        if (CurrentWork?.Marker is null) throw new ZenretiaException(nameof(Project));
        if (CurrentWork!.Marker!.Parts.Count() == 0) throw new ZenretiaException(Resources.Strings.MarkerNotMeasured);

        var index = type == null ? ExportFilterIndex.GetValueOrDefault() : Array.IndexOf(FileName.NestingStocks, type) + 1;
        var title = ReferenceEquals(type, FileTypes.Cut) ? Resources.Strings.SaveProductionFile : Resources.Strings.SaveSourceFile;
        var dialog = new SaveFileDialog
        {
            Title = title,
            Filter = FileName.Filter(FileName.NestingStocks),
            FilterIndex = index,
            FileName = CurrentWork!.Marker!.Name
        };

        var result = dialog.ShowDialog();
        if (result == true)
        {
            ExportFilterIndex = dialog.FilterIndex;
            var extension = Path.GetExtension(dialog.FileName);
            var format = extension?.ToLowerInvariant();
            if (format is not null)
            {
                if (FileTypes.Hpgl.Extensions.Contains(format))
                {
                    ExportHpgl(dialog.FileName);
                    return false;
                }

                if (FileTypes.Cut.Extensions.Contains(format))
                {
                    ExportCut(dialog.FileName);
                    return false;
                }
            }

            throw new NotSupportedException();
        }

        return false;
    }
    #endregion

    #region ExportHpgl
    [ReactiveCommand(CanExecute = "HasPlace")]
    private void SetHpglFormat() => ExportFile(FileTypes.Hpgl);

    private bool ExportHpgl(string path)
    {
        if (CurrentWork?.Marker is null) throw new ZenretiaException(nameof(Project));
        if (CurrentWork!.Marker!.Parts.Count() == 0) throw new ZenretiaException(nameof(Project));

        var exporter = new HpglExporter(Painter.LabelOptions);
        exporter.Translate = ExportSettings.Default.Translate;
        exporter.Scale = ExportSettings.Default.Scale;
        exporter.Rotation = ExportSettings.Default.Rotation;
        exporter.CanvasScale = ExportSettings.Default.CanvasScale;
        exporter.NestingOptimization = ExportSettings.Default.NestingOptimization;
        exporter.Clustering = ExportSettings.Default.Clustering;
        exporter.FlattenCurve = ExportSettings.Default.FlattenCurve;

        var marker = CurrentWork!.Marker!;
        exporter.Save(path, marker);
        ShowNotification(Resources.Strings.ExportCompleted, path, ExportSettings.Default.OpenHpglFolder);
        return true;
    }
    #endregion

    #region ExportCut
    [ReactiveCommand(CanExecute = "HasPlace")]
    private void SetCutFormat() => ExportFile(FileTypes.Cut);

    private bool ExportCut(string path)
    {
        if (CurrentWork?.Marker is null) throw new ZenretiaException(nameof(Project));
        if (CurrentWork!.Marker!.Parts.Count() == 0) throw new ZenretiaException(nameof(Project));

        var marker = CurrentWork!.Marker!;
        var saveRip = marker.Parts.Any(p => p.Rip is not null);
        if (saveRip)
            saveRip = MessageBox.Show(Resources.Strings.SaveRip, Resources.Strings.QuestionCut, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

        var exporter = new CutExporter();
        exporter.UseHeader = true;
        exporter.UseRip = saveRip;
        exporter.Export(path, marker);
        ShowNotification(Resources.Strings.ExportCompleted, path, ExportSettings.Default.OpenCutFolder);
        return true;
    }
    #endregion

    #region ShowReport
    [ReactiveCommand(CanExecute = "HasPlace")]
    public bool ShowReport()
    {
        if (CurrentWork?.Marker?.Parts.Count() == 0) throw new ZenretiaException(Resources.Strings.MarkerNotMeasured);
        var dialog = new SaveFileDialog
        {
            Title = ReportUtility.Title(),
            Filter = FileType.Report.Filter,
            FileName = CurrentWork!.Marker!.Name
        };

        var result = dialog.ShowDialog();
        if (result != true) return false;

        return ShowReport(dialog.FileName, ReportUtility.Content(PluginFormat));
    }

    private bool ShowReport(string path, string content)
    {
        if (Project is null) throw new InvalidOperationException(nameof(Project));

        ReportVisitor.Default.Visit(path, content, CurrentWork!.Marker!, Plugin.Type);
        var text = Path.GetFullPath(path);
        Notification.Show(Resources.Strings.SaveCompleted, text, NotificationType.Information, "", null, () => Match(path));
        return true;
    }
    #endregion

    #region ShowNotification
    internal void ShowNotification(string title, string path, bool dismiss = false)
    {
        if (!File.Exists(path)) return;
        if (dismiss)
        {
            Reveal(path);
            return;
        }

        Notification.Show(title, Path.GetFullPath(path), NotificationType.Information, "", TimeSpan.FromSeconds(8), () => Reveal(path));
    }
    #endregion

    #region Close
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    private void Close()
    {
        Save(null);
        Application.Current.MainWindow.Close();
    }
    #endregion

    #region OpenHelp
    [ReactiveCommand(CanExecute = "NotBusy")]
    private void OpenHelp()
    {
        Application.Current.MainWindow.Close();
    }
    #endregion

    #region OnActivated
    internal void OnActivated()
    {
    }
    #endregion

    #region UndoEdit
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    private void UndoEdit()
    {
        if (CurrentWork?.History is { CanUndo: true } history) _ = history.Undo();
    }
    #endregion

    #region RedoEdit
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    private void RedoEdit()
    {
        if (CurrentWork?.History is { CanRedo: true } history) _ = history.Redo();
    }
    #endregion

    #region CopySelection
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    private void CopySelection()
    {
        throw new NotSupportedException();
    }
    #endregion

    #region SelectAll
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    // ReSharper disable once UnusedMember.Local
    private void SelectAll()
    {
        if (Project is null) return;
        if (Layout is null) return;
        
        if (ReferenceEquals(Layout, CurrentWork?.MarkerBox.Canvas))
        {
            if (CurrentWork?.Marker is not null)
                CurrentWork.MarkerBox.SelectAll();
        }
        else if (ReferenceEquals(Layout, CurrentWork?.MinimapBox.Canvas))
        {
            if (CurrentWork?.Marker is not null)
            {
                CurrentWork.Marker!.Items.SelectAll();
                CurrentWork.MinimapBox.Canvas?.Refresh();
            }
        }
    }
    #endregion

    #region ReopenLastProject
    [ReactiveCommand]
    private void ReopenLastProject()
    {
        Dock(null, "");
        var plugin = PluginDirectory;
        if (Directory.Exists(plugin))
            ShellUtility.Open(plugin, "");
    }
    #endregion
}
