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
            marker.FileInfo = new FileInfo(fileName);
            Ribbon.RecentDocManager.Documents.Touch(fileName);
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
        marker.FileInfo = new FileInfo(fileName);
        Ribbon.RecentDocManager.Documents.Touch(fileName);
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
        var saveDialog = new SaveFileDialog { Filter = FileTypes.Save.GetSaveFileDialogFilter(), FileName = CurrentWork!.Marker!.Name + "", InitialDirectory = CurrentWork.Marker!.SavePath };
        var fileName = saveDialog.ShowDialog() is true ? saveDialog.FileName : null;
        if(fileName is null) return;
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
        marker.FileInfo = new FileInfo(fileName);
        Ribbon.RecentDocManager.Documents.Touch(fileName);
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
            Ribbon.RecentDocManager.Documents.Remove(content);
            throw new ZenretiaException($"{Resources.Strings.SelectUnsupportedFormat}\n{path}", Resources.Strings.UnsupportedFormat);
        }

        OpenMarker(new[] { path });
        if (Ribbon.IsApplicationMenuOpen) Ribbon.IsApplicationMenuOpen = false;
    }
    #endregion

    #region ResetDocumentView
    [ReactiveCommand(CanExecute = "NotBusy")]
    private void ResetDocumentView()
    {
        Ribbon.RecentDocManager.Documents.Clear();
    }
    #endregion

    #region ExportFile
    [ReactiveCommand(CanExecute = "HasPlace")]
    private bool ExportFile(FileType? type)
    {
        if (CurrentWork?.Marker is null) throw new ZenretiaException(nameof(Project));
        if (CurrentWork!.Marker!.Parts.Count() == 0) throw new ZenretiaException(Resources.Strings.MarkerNotMeasured);

        var index = type == null ? ExportFilterIndex.GetValueOrDefault() : Array.IndexOf(FileTypes.Export, type) + 1;
        var title = ReferenceEquals(type, FileTypes.Cut) ? Resources.Strings.SaveProductionFile : Resources.Strings.SaveSourceFile;
        var dialog = new SaveFileDialog
        {
            Title = title,
            Filter = FileTypes.Export.GetSaveFileDialogFilter(),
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

        var marker = CurrentWork!.Marker!;
        exporter.Save(path, marker);
        ShowNotification(Resources.Strings.ExportCompleted, path);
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
        var exporter = new CutExporter();
        exporter.Export(path, marker);
        ShowNotification(Resources.Strings.ExportCompleted, path);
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
            Title = Resources.Strings.Report,
            Filter = ReportFilter,
            FileName = CurrentWork!.Marker!.Name
        };

        var result = dialog.ShowDialog();
        if (result != true) return false;

        return ShowReport(dialog.FileName, ReportJson.SerializeToJson(ReportJson.CreateReport(CurrentWork!.Marker!, Guid.NewGuid().ToString()), DateTimeOffset.Now));
    }

    private bool ShowReport(string path, string content)
    {
        if (Project is null) throw new InvalidOperationException(nameof(Project));

        File.WriteAllText(path, content);
        var text = Path.GetFullPath(path);
        Notification.Show(Resources.Strings.SaveCompleted, text, NotificationType.Information, "", null, () => Zenretia.UI.Shell.Explorer.OpenFolderAndSelectItem(path));
        return true;
    }
    #endregion

    #region PrintLabels
    /// <summary>The labels of the marker's placed parts, written to a PDF file.</summary>
    private void PrintLabels()
    {
        if (CurrentWork?.Marker is null) throw new ZenretiaException(nameof(Project));
        var marker = CurrentWork.Marker;
        var dialog = new SaveFileDialog
        {
            Title = Resources.Strings.Label,
            Filter = FileTypes.Pdf.GetFilter(),
            FileName = marker.Name
        };

        if (dialog.ShowDialog() != true) return;

        new MarkerLabelPdfWriter { LabelText = marker.Name }.ExportLabel(dialog.FileName, loginService.UserID, marker, Painter.LabelOptions);
        ShowNotification(Resources.Strings.ExportCompleted, dialog.FileName);
    }
    #endregion

    #region ShowNotification
    internal void ShowNotification(string title, string path, bool dismiss = false)
    {
        if (!File.Exists(path)) return;
        if (dismiss)
        {
            Zenretia.UI.Shell.Explorer.OpenFolderAndSelectItem(path);
            return;
        }

        Notification.Show(title, Path.GetFullPath(path), NotificationType.Information, "", TimeSpan.FromSeconds(8), () => Zenretia.UI.Shell.Explorer.OpenFolderAndSelectItem(path));
    }
    #endregion

    #region Close
    [ReactiveCommand(CanExecute = "ProjectAvailable")]
    private void Close()
    {
        SaveMarker(null);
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
        
        if (ReferenceEquals(Layout, CurrentWork?.Layout.Canvas))
        {
            if (CurrentWork?.Marker is not null)
                CurrentWork.Layout.SelectAll();
        }
        else if (ReferenceEquals(Layout, CurrentWork?.Card.Canvas))
        {
            if (CurrentWork?.Marker is not null)
            {
                CurrentWork.Card.SelectAll();
                CurrentWork.Card.Canvas?.Invalidate();
            }
        }
    }
    #endregion

    #region ReopenLastProject
    [ReactiveCommand]
    private void ReopenLastProject()
    {
        var recent = Ribbon.RecentDocManager.Documents.OrderByDescending(d => d.DateLastOpened).FirstOrDefault();
        if (recent is not null && File.Exists(recent.Location.LocalPath))
            OpenMarker(new[] { recent.Location.LocalPath });
    }
    #endregion

    /// <summary>The canvas that has the focus, else the marker's.</summary>
    private Zenretia.UI.ViewModels.CanvasViewModel? Layout => ActiveCanvas ?? CurrentWork?.Layout.Canvas;

    private const string ReportFilter = "JSON (*.json)|*.json";

    private void UpdateTitle() => Window.DocumentName = CurrentWork?.Marker?.Name;
}
