using System.Linq;
using System.Windows;
using ReactiveUI;
using Zenretia.Common;
using Zenretia.Nest.Common.Threading;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Models;
using Zenretia.Nest.Views;
using Zenretia.Windows.Docking;

namespace Zenretia.Nest.ViewModels;

public partial class MainViewModel : ReactiveObject, IDisposable
{
    private void UpdateString()
    {
        WorkspaceViewModel? workspace = CurrentWork;
        MkMarker? marker = workspace is null ? null : workspace.Marker;

        Application.Current.Resources[""] = (DisplayUnit)(marker is not null ? marker.MaxLengthUnit : MkSettings.Default.MarkerLengthUnit);
        Application.Current.Resources[""] = (DisplayUnit)(marker is not null ? marker.WidthUnit : MkSettings.Default.MarkerWidthUnit);
        Application.Current.Resources[""] = (DisplayUnit)(marker is not null ? marker.PositionUnit : MkSettings.Default.PositionUnit);
    }

    internal void RefreshStatusBar()
    {
        if (CurrentWork is null)
        {
            PlaceCount = 0;
            StatusBar.SizeBundleInfo = string.Empty;
            StatusBar.MarkerLength = null;
            StatusBar.HasSizeBundle = false;
            StatusBar.MarkerWidth = null;
            StatusBar.Marker = null;
            NestingParameters.Parameters = null;
            StatusBar.MarkerPlaceQuantity = null;
            StatusBar.PlaceCount = null;
            return;
        }
        MkMarker? marker = CurrentWork.Marker;

        StatusBar.Marker = marker;

        NestingParameters.Parameters = marker.Parameters;

        PlaceCount = marker.PlaceSelection.Count();

        StatusBar.HasSizeBundle = marker?.SizeBundle?.Items?.Count > 0;

        if (StatusBar.HasSizeBundle)
        {
            StatusBar.SizeBundleInfo = string.Join("", marker?.SizeBundle.Items.Select(FormatSizeEntry) ?? Array.Empty<string>());
        }
        else
        {
            StatusBar.SizeBundleInfo = string.Empty;
        }

        StatusBar.MarkerPlaceQuantity = marker is null ? 0 : marker.Parts.Where(IsPartValid).Sum(GetPartIndex);

        StatusBar.MarkerLength = marker is not null ? marker.Length.ToUnitString((DisplayUnit)marker.MaxLengthUnit) : null;

        if (marker is not null && marker.Width != 0)
        {
            StatusBar.MarkerWidth = marker.Width.ToUnitString((DisplayUnit)marker.WidthUnit);
        }
        else
        {
            StatusBar.MarkerWidth = null;
        }

        StatusBar.PlaceCount = marker is null ? null : marker.Places.Count();

        CurrentWork.Project.NestingResult.SheetLength = marker is not null ? marker.Length : 0;

        CurrentWork.Project.NestingResult.SheetWidth = marker is not null ? marker.Width : 0;

        CurrentWork.Project.NestingResult.PlacedPlaceCount = marker is null ? 0 : marker.Places.Count(IsPartSelectable);

        CurrentWork.Project.NestingResult.UnplacedPlaceCount = marker is null ? 0 : marker.Parts.Where(IsPartVisible).Sum(GetPartCount);

        CurrentWork.Project.NestingResult.ResultPlaceCount = marker is null ? 0 : marker.Places.Count(IsPartRemovable);

        if (marker is null || marker.Places.Count() == 0)
        {
            CurrentWork.Project.NestingResult.WorkingTime = TimeSpan.Zero;
            CurrentWork.Project.NestingResult.重複した組数 = 0;
        }
    }

    private void DidChangeProject(MkProject? value)
    {
        if (pendingProject is not null)
        {
            pendingProject.Markers.ForEach(SubscribeMarker);
        }
        if (value is not null)
        {
            value.Markers.ForEach(UnsubscribeMarker);
        }
        pendingProject = value;
    }

    private void OnLanguageChanged(object? sender, EventArgs e)
    {
        var app = App.Current;
        if (app is null) return;
        app.Dispatcher.BeginInvoke(new Action(RefreshLayout));
    }

    public void DoDragDrop(MkDataObject data)
    {
        DragDrop.DoDragDrop(App.Current.MainWindow, data, DragDropEffects.Move);
    }

    [ReactiveCommand]
    private void ShowPenSettings()
    {
        var window = new PenSettingsWindow
        {
            Owner = App.Current.MainWindow,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            ViewModel = PenSettings,
        };

        window.ShowDialog();
    }

    [ReactiveCommand(CanExecute = nameof(CanRelocation))]
    private void Start()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.Project.StartAutomaticNesting();
    }

    [ReactiveCommand(CanExecute = nameof(CanStart))]
    private void StartAll()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.Project.StartAllAutomaticNesting();
    }

    [ReactiveCommand(CanExecute = nameof(CanStop))]
    private void Stop()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.Project.CancelAutomaticNesting();
    }

    [ReactiveCommand(CanExecute = nameof(HasMarker))]
    private void Fit()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.Fit();
    }

    [ReactiveCommand(CanExecute = nameof(HasMarker))]
    private void RedrawCanvas()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.RedrawCanvas();
    }

    [ReactiveCommand(CanExecute = nameof(HasProject))]
    private void ShowItem(DockItemViewModel item) => item.IsOpen = true;

    [ReactiveCommand(CanExecute = nameof(HasProject))]
    private void ShowPrimaryPane() => PrimaryPane.DockItem.IsOpen = true;

    [ReactiveCommand(CanExecute = nameof(HasProject))]
    private void ShowSecondaryPane() => SecondaryPane.DockItem.IsOpen = true;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed) return;
        if (disposing)
        {
            // Dispose managed resources
            disposables?.Dispose();

            ThreadExtensions.Execute(SaveSettings);
            if (propertyChanged is not null)
            {
                LanguageSettings.Current.PropertyChanged -= propertyChanged;
                propertyChanged = null;
            }

            var controller = CurrentWork;
            if (controller is not null)
            {
                var canvas = controller.ManualNestingCanvas.Canvas;
                if (canvas is not null) canvas.Dispose();
            }

            var controller1 = CurrentWork;
            if (controller1 is not null)
            {
                var canvas1 = controller1.AutomaticNestingCanvas.Canvas;
                if (canvas1 is not null) canvas1.Dispose();
            }

            var controller2 = CurrentWork;
            if (controller2 is not null)
            {
                var canvas2 = controller2.PreviewCanvas.Canvas;
                if (canvas2 is not null) canvas2.Dispose();
            }

            var controller3 = CurrentWork;
            if (controller3 is not null)
            {
                var undo = controller3.History;
                if (undo is not null) undo.Dispose();
            }
        }

        disposed = true;
    }

    protected void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }

    public bool CanSwitchNestingEngine => true;

    private void ShowCurrentSolution() => ShowSolution(true);

    [ReactiveCommand]
    public void ShowNFP()
    {
    }

    private bool Contained()
    {
        if (ActiveDocument is null) return true;
        if (ActiveDocument.IsClosed) return true;
        return documentWorkspaces.Values.All(ConfirmWorkspaceClose);
    }
}
