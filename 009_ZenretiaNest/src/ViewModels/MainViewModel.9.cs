using System.Windows.Input;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels;

public partial class MainViewModel : ReactiveObject, IDisposable
{
    #region Commands

    [ReactiveCommand]
    private async Task<bool> NewProject(bool force)
    {
        if (!force && !ConfirmCloseProject())
        {
            return await Task.FromResult(false);
        }

        NewProjectViewModel? creator = Services.GetRequiredService<NewProjectViewModel>();
        if (creator.ShowDialog() is false)
        {
            return await Task.FromResult(false);
        }

        Application.Current.SetBusy(Resources.Messages_Nest_CreatingWorkspace, true, DispatcherPriority.Background);
        MkSettings.Default.RollWidth = (int)creator.RollSize.Width;

        using var waitCut = new WaitCursor();

        ProjectName = Resources.NewProject_DefaultName;
        Design.Documents.Clear();
        dockDocuments.Clear();
        documentWorkspaces.Clear();

        var markers = await Task.WhenAll(creator.Markers
            .Select(mk => CreateMarker(creator.IsNurbs, mk, creator.RollSize.Width, creator.Gaps)));

        var isAnyCreated = false;

        foreach (var m in markers)
        {
            if (m is null)
            {
                continue;
            }

            AddWorkspace(m, true);
            if (!isAnyCreated)
            {
                isAnyCreated = true;
            }
        }

        Application.Current.SetBusy(false, DispatcherPriority.Background);

        if (isAnyCreated)
        {
            dockDocuments[0].IsActive = true;
        }

        Application.Current.Dispatcher.DoEvents();

        documentWorkspaces.Items.ForEach(ws =>
        {
            ws.NestingStatus.Set();
            ws.SendInvoker(ws.SendNestingSchedule);
        });

        return await Task.FromResult(true);
    }

    private async void ShowCalculator()
    {
        Zenretia.UI.Shell.Calculator.Start();
        await Task.Delay(300);
    }

    private async void SaveAllImages()
    {
        OpenFolderDialog dialog = new OpenFolderDialog
        {
            Multiselect = true
        };

        var result = dialog.ShowDialog();

        if (!result.HasValue || !result.Value)
        {
            return;
        }

        var folders = dialog.FolderNames;

        foreach (var folder in folders)
        {
            var fileNames = Directory.GetFiles(folder, "<search-pattern>");

            foreach (var fileName in fileNames)
            {
                try
                {
                    await NewProject(true);
                    Application.Current.Dispatcher.DoEvents();

                    var encoding = EncodingDetector.Detect(fileName, 1024)
                                   ?? Encoding.GetEncoding("<fallback-encoding>");
                    Debug.WriteLine(fileName, string.Format("<encoding-format>", encoding.EncodingName));
                    Application.Current.Dispatcher.DoEvents();

                    var outputBitmap = CaptureImage();
                    var path = Path.ChangeExtension(fileName, "<image-extension>");
                    outputBitmap.SaveToPNG(path);
                }
                catch (Exception)
                {
                    Debug.WriteLine(fileName, "<error-message>");
                }
            }
        }
    }

    #endregion
}
