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
        if (!force && !CloseProject())
        {
            return await Task.FromResult(false);
        }

        NewProjectViewModel? creator = Services.GetRequiredService<NewProjectViewModel>();
        if (creator.ShowDialog() is false)
        {
            return await Task.FromResult(false);
        }


        using var waitCut = new WaitCursor();

        Project = new MkProject();
        dockDocuments.Clear();
        documentWorkspaces.Clear();

        var markers = await Task.WhenAll(creator.Markers
            .Select(mk => CreateMarker(creator, mk)));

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

        if (isAnyCreated)
        {
            dockDocuments[0].IsActive = true;
        }

        Application.Current.Dispatcher.DoEvents();

        return await Task.FromResult(true);
    }

    private async void ShowCalculator()
    {
        Zenretia.UI.Shell.Calculator.Start();
        await Task.Delay(300);
    }

    #endregion

    /// <summary>A marker of the new project: the design's pieces of its material in its sizes, size groups and width.</summary>
    private static Task<MkMarker?> CreateMarker(NewProjectViewModel creator, MarkerInfo info)
    {
        var pieces = creator.Pieces(info.Material);
        if (pieces.Count == 0)
        {
            return Task.FromResult<MkMarker?>(null);
        }

        var sizeBundle = SizeBundleInfo.Create(info.SizeBundle);
        var sizeGroups = info.SizeGroups.Select(g => g.ToArray()).ToArray();
        var width = info.Width ?? MkSettings.Default.MarkerWidth;
        return Task.FromResult<MkMarker?>(MkProject.CreateNewMarker(info.Name, info.Material, creator.SelectFile.MarkerDir, width, pieces, sizeBundle, sizeGroups));
    }
}
