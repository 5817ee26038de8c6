using Zenretia.Windows.Docking;
using System.IO;
using ActiproSoftware.Windows.DocumentManagement;
using System.IO.Compression;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls;
using ReactiveUI;
using Zenretia.CAD.IO;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels;

public partial class MainViewModel : ReactiveObject, IDisposable
{
    /// <summary>
    /// 关闭前询问是否保存所有变动
    /// </summary>
    /// <returns>是否可继续</returns>
    bool SaveAllOnClose()
    {
        if (Project is not null && IsProjectSaved is false)
        {
            if (documentWorkspaces.Values.Any(it => it.IsModify))
            {
                var result = MessageBoxResult.No;

                var title = Resources.Strings.Close;

                var text = new StringBuilder()
                    .AppendLine(Resources.Strings.ConfirmMessage)
                    .AppendLine(Resources.Strings.CloseMessage)
                    .ToString();

                result = MessageBox.Show(text, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                switch (result)
                {
                    case MessageBoxResult.Yes: //保存
                        return SaveAllMarker();
                    case MessageBoxResult.No: //放弃保存
                        documentWorkspaces.Values.ForEach(it => it.IsModify = false);//不保存变动
                        break;
                    default: //取消
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 关闭前提示保存。
    /// </summary>
    /// <returns>是否可继续关闭</returns>
    bool ConfirmSaveOnClose()
    {
        if (Project is not null && IsProjectSaved is false)
        {
            if (documentWorkspaces.Values.Any(it => it.IsModify))
            {
                var title = Resources.Strings.Close;

                var text = new StringBuilder()
                    .AppendLine(Resources.Strings.ConfirmMessage)
                    .AppendLine(Resources.Strings.CloseMessage)
                    .ToString();

                var result = MessageBox.Show(text, title, MessageBoxButton.OKCancel, MessageBoxImage.Question);

                if (result != MessageBoxResult.OK)
                {
                    return false;
                }

                return SaveAllMarker();
            }
        }

        return true;
    }

    /// <summary>
    /// 询问是否额外覆盖多个现有文件的覆盖确认
    /// </summary>
    /// <param name="markers">所有排版文档</param>
    /// <returns>是否覆盖这些已修改的文件</returns>
    public static bool ConfirmOverwrite(IEnumerable<MkMarker> markers)
    {
        var overwrite = markers.Where(o => o.FileInfo is not null && o.FileInfo.LastWriteTime != File.GetLastWriteTime(o.FileInfo.FullName)).ToList();
        if (overwrite.Count == 0)
        {
            //都未保存
            return true;
        }

        var message = Resources.Strings.FileOverwriteMessage + Environment.NewLine + Resources.Strings.FileChangedMessage;

        return ShowFileListPrompt(message, overwrite.Select(o => o.FullPath).ToList());
    }
    /// <summary>
    /// 确认是否和其他文件冲突
    /// </summary>
    /// <param name="markers">将打开此排版集合</param>
    /// <param name="filenames">将打开的文件名</param>
    /// <returns>是否和打开的文件冲突</returns>
    public static bool ConfirmReOpen(IEnumerable<MkMarker> markers, IEnumerable<string> filenames)
    {
        var files = markers.Select(o => o.FullPath).Intersect(filenames).ToList();
        if (files.Count == 0)
        {
            //都未保存
            return true;
        }

        return ShowFileListPrompt(Resources.Strings.FileRepeateMessage, files);
    }
    /// <summary>
    /// 确认是否有错误的排版被保存过，格式为[+排版编号-1*2.md]
    /// </summary>
    /// <param name="markers">文件<see cref="MkMarker.PathName"/></param>
    /// <returns>是否继续保存</returns>
    public static bool ConfirmWrongSave(IEnumerable<MkMarker> markers)
    {
        var overwrite = markers.Where(o => '+' == System.IO.Path.GetFileNameWithoutExtension(o.FullPath)[0]).ToList();
        if (overwrite.Count == 0)
        {
            //都已保存
            return true;
        }
        var message = Resources.Strings.WrongSaveMessage;

        return ShowFileListPrompt(message, overwrite.Select(o => System.IO.Path.GetFileName(o.FullPath)).ToList());
    }
    static bool ShowFileListPrompt(string message, List<string> files)
    {
        var size = SystemFonts.MessageFontSize;
        var textBlock = new TextBlock();
        textBlock.Measure(new Size(size, size));
        var lineHeigth = Math.Round(textBlock.DesiredSize.Height + 1);

        var scroll = new ScrollViewer();
        scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
        scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        scroll.Height = files.Count > 8 ? lineHeigth * 5 + 28 : size;

        scroll.Content = new ItemsControl()
        { ItemsSource = files, Margin = new (7, 8 + 5, 7, 7),
            ItemTemplate = new DataTemplate(typeof(string))
            {
                VisualTree = new FrameworkElementFactory(typeof(TextBlock))
            }
        };

        var factory = ((ItemsControl)scroll.Content).ItemTemplate.VisualTree;
        factory.SetBinding(TextBlock.TextProperty, new Binding("."));
        factory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
        factory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
        factory.SetValue(TextBlock.MarginProperty, new Thickness(7, 6, 7, 6));
        factory.SetValue(TextBlock.FontSizeProperty, size);

        var prompt = new UserPromptControl()
        {
            Header = message,
            Content = scroll,
            StandardButtons = UserPromptStandardButtons.YesNo,
        };

        return prompt.ShowDialogWindow(Reflection.ApplicationName) == MessageBoxResult.Yes;
    }

    /// <summary>
    /// 为排版添加工作区和文档视图
    /// </summary>
    /// <param name="marker">新排版文档</param>
    /// <param name="refresh">是否刷新</param>
    void AddWorkspace(MkMarker marker, bool refresh)
    {
        var work = new WorkspaceViewModel(this, marker);
        if (refresh) work.InvalidateArrange();
        work.DockingItem.IsOpen = true;
        DockSite.DocumentItems.Add(work.DockingItem);
        dockDocuments.AddRange(new[] { work.DockingItem });
        documentWorkspaces.Add(work.DockingItem, work);
        Project.Markers.Add(marker);
    }
    /// <summary>
    /// 移除文档视图和，如果此项目没有排版则关闭此项目
    /// </summary>
    /// <param name="work"></param>
    public void RemoveDocument(WorkspaceViewModel work)
    {
        if (documentWorkspaces.ContainsKey(work.DockingItem) is false)
        {
            return;
        }

        if (dockDocuments.Count is 1)
        {
            CloseProject();
            return;
        }

        work.DockingItem.IsOpen = false;
        _ = dockDocuments.Remove(work.DockingItem);
        _ = DockSite.DocumentItems.Remove(work.DockingItem);
        _ = documentWorkspaces.Remove(work.DockingItem);
        Project?.Markers.Remove(work.Marker);
    }
    /// <summary>
    /// 选择现有的文件并添加到现有的项目之中
    /// </summary>
    [ReactiveCommand(CanExecute = nameof(NotBusy))]
    public void OpenMarker()
    {
        var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true, Filter = FileTypes.Open.GetOpenFileDialogFilter() };
        var OpenFile = dialog.ShowDialog() is true ? dialog.FileNames : null;
        if (OpenFile is null)
        {
            return;
        }

        var Markers = Project?.Markers ?? new MkProject.MarkerCollection();
        if (ConfirmReOpen(Markers, OpenFile))
        {
            OpenMarker(OpenFile);
        }
    }
    /// <summary>
    /// 打开特定的文件
    /// </summary>
    /// <param name="files">压缩包文件数组</param>
    public void OpenMarker(string[] files)
    {
        var waitIcon = new WaitCursor();
        var markers = new List<MkMarker>();
        foreach (var file in files)
        {
            try
            {
                using var entry = ZipFile.OpenRead(file);
                if (entry.Entries.Any(it => it.FullName is Zenretia.Nest.IO.ProjectWriter.ProjectFileName))
                {
                    foreach (var marker in MkProject.MarkersFrom(entry))
                    {
                        marker.Name = string.Concat(Path.GetFileNameWithoutExtension(file), " - ", marker.Name);
                        marker.FileInfo = new FileInfo(file);
                        markers.Add(marker);
                    }
                }
                else
                {
                    //打开单张文件
                    var marker = MkMarker.FromArchive(entry);
                    if (marker is null)
                    {
                        throw new InvalidDataException();
                    }
                    marker.Name = Path.GetFileNameWithoutExtension(file);
                    marker.FileInfo = new FileInfo(file);
                    marker.SavePath = Path.GetDirectoryName(Path.GetFullPath(file));
                    markers.Add(marker);
                    Ribbon.RecentDocManager.Documents.Touch(file);
                }
            }
            catch (Zenretia.Nest.IO.IncompatibleProjectFileVersionException)
            {
                waitIcon.Dispose();
                MessageBox.Show(string.Concat(Resources.Strings.FileHigherVersionMessage, "\n", file), Reflection.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            catch
            {
                waitIcon.Dispose();
                var text = new StringBuilder();
                _ = text.AppendLine(Resources.Strings.OpenFileError)
                    .AppendLine(Resources.Strings.FileDamagedMessage)
                    .AppendLine()
                    .AppendLine(file);
                MessageBox.Show(text.ToString(), Resources.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        if (markers.Count == 0)
        {
            //没有一个文件被打开
            waitIcon.Dispose();
            _ = MessageBox.Show(Resources.Strings.NoFileOpenedMessage, Resources.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        if (Project is not null)
        {
            documentWorkspaces.Where(it => MatchesMarkerList(markers, it)).ForEach(it => ActivateDocument(markers, it));
        }
        if (Project is null)
        {
            Project = new MkProject();
        }
        markers.ForEach(it => SetMarkerState(markers, it));
        dockDocuments[dockDocuments.Count - 1].IsActive = true;
        Application.Current.MainWindow.Activate();
        documentWorkspaces.Values.ToList().ForEach(it => RemoveWorkspace(markers, it));

        waitIcon.Dispose();
    }

    /// <summary>
    /// 关闭项目，如果存在未保存的排版，提示保存
    /// </summary>
    /// <returns>用户是否成功关闭了项目</returns>
    public bool CloseProject()
    {
        if (ConfirmSaveOnClose() is false)
        {
            return false;
        }
        if (Contained() is false)
        {
            return false;
        }
        Project?.Close();
        Project = null;

        DockSite.DocumentItems.Clear();
        dockDocuments.Clear();
        documentWorkspaces.Clear();
        CurrentWork = null;

        return true;
    }

    /// <summary>No open marker of the project has changes left to save.</summary>
    bool IsProjectSaved => documentWorkspaces.Values.All(it => it.IsModify is false);

    /// <summary>An open document shows one of the files being opened again.</summary>
    static bool MatchesMarkerList(List<MkMarker> markers, KeyValuePair<DockDocumentItemViewModel, WorkspaceViewModel> entry) =>
        markers.Any(m => m.FullPath == entry.Value.Marker.FullPath);

    static void ActivateDocument(List<MkMarker> markers, KeyValuePair<DockDocumentItemViewModel, WorkspaceViewModel> entry) =>
        entry.Key.IsActive = true;

    /// <summary>Each opened marker gets its workspace and document.</summary>
    void SetMarkerState(List<MkMarker> markers, MkMarker marker) => AddWorkspace(marker, true);

    /// <summary>The older document of a file opened again gives way to the new one.</summary>
    void RemoveWorkspace(List<MkMarker> markers, WorkspaceViewModel work)
    {
        if (!markers.Contains(work.Marker) && markers.Any(m => m.FullPath == work.Marker.FullPath))
        {
            RemoveDocument(work);
        }
    }
}
