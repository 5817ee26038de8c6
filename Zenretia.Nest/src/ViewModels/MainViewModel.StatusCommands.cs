/*
 * Keeps the main window's status bar and the current workspace's nesting result in step with the
 * active marker, and exposes the commands that start, stop and view nesting. RefreshStatusBar
 * reads CurrentWork and its Marker, derives counts, lengths and a size summary through the static
 * helpers at the end, and writes them to StatusBar and Nester.Result. Start, StartAll, Stop, Fit
 * and RedrawCanvas act on CurrentWork and return quietly when it is null, while their CanExecute
 * properties decide when they are enabled. Dispose saves settings, detaches the settings handler
 * and clears the current workspace's history, and it does this only once.
 */
using System.Linq;
using System.Windows;
using ReactiveUI;
using Zenretia.Common;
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

        // Each unit comes from the open marker when there is one, otherwise from the saved marker
        // defaults, so unit-bound UI still has a value with no workspace.
        Application.Current.Resources[""] = (DisplayUnit)(marker is not null ? marker.MaxLengthUnit : MkSettings.Default.MarkerLengthUnit);
        Application.Current.Resources[""] = (DisplayUnit)(marker is not null ? marker.WidthUnit : MkSettings.Default.MarkerWidthUnit);
        Application.Current.Resources[""] = (DisplayUnit)(marker is not null ? marker.MarginUnit : MkSettings.Default.MarkerMarginUnit);
    }

    internal void RefreshStatusBar()
    {
        // With no workspace, every status field is cleared and Nester.Result is left untouched,
        // because there is no result to update.
        if (CurrentWork is null)
        {
            PlaceCount = 0;
            StatusBar.SizeBundleInfo = string.Empty;
            StatusBar.MarkerLength = null;
            StatusBar.HasSizeBundle = false;
            StatusBar.MarkerWidth = null;
            StatusBar.Marker = null;
            StatusBar.MarkerPlaceQuantity = null;
            StatusBar.PlaceCount = null;
            return;
        }
        MkMarker? marker = CurrentWork.Marker;

        StatusBar.Marker = marker;

        PlaceCount = marker?.PlaceSelection.Count() ?? 0;

        // The lifted comparison yields false when the marker, bundle or item list is null, so a
        // missing bundle reads as "no bundle".
        StatusBar.HasSizeBundle = marker?.SizeBundle?.Items?.Count > 0;

        if (StatusBar.HasSizeBundle)
        {
            // Each entry becomes "label x total" plus a space. For example, S with 2 and M with 3
            // give "Sx2 Mx3 " with a trailing space.
            StatusBar.SizeBundleInfo = string.Join("", marker?.SizeBundle.Items.Select(FormatSizeEntry) ?? Array.Empty<string>());
        }
        else
        {
            StatusBar.SizeBundleInfo = string.Empty;
        }

        // Parts with TotalQuantity 3, 0 and 2 give 5, because the filter drops parts whose
        // quantity is zero or less.
        StatusBar.MarkerPlaceQuantity = marker is null ? 0 : marker.Parts.Where(IsPartValid).Sum(GetPartIndex);

        StatusBar.MarkerLength = marker is not null ? marker.Length.ToUnitString((DisplayUnit)marker.MaxLengthUnit) : null;

        // A width of zero is shown as blank rather than as "0" in a unit.
        if (marker is not null && marker.Width != 0)
        {
            StatusBar.MarkerWidth = marker.Width.ToUnitString((DisplayUnit)marker.WidthUnit);
        }
        else
        {
            StatusBar.MarkerWidth = null;
        }

        StatusBar.PlaceCount = marker is null ? null : marker.Places.Count();

        CurrentWork.Nester.Result.Length = marker is not null ? marker.Length : 0;

        CurrentWork.Nester.Result.PlaceCountSuccess = marker is null ? 0 : marker.Places.Count(IsPartSelectable);

        CurrentWork.Nester.Result.PlaceCountRemains = marker is null ? 0 : marker.Parts.Where(IsPartVisible).Sum(GetPartCount);

        CurrentWork.Nester.Result.PlaceCountFixed = marker is null ? 0 : marker.Places.Count(IsPartRemovable);

        // Time and iteration are reset only when nothing is placed. Otherwise the values from the
        // last run stay.
        if (marker is null || marker.Places.Count() == 0)
        {
            CurrentWork.Nester.Result.Time = TimeSpan.Zero;
            CurrentWork.Nester.Result.Iteration = 0;
        }
    }

    private void OnLanguageChanged(object? sender, EventArgs e)
    {
        var app = App.Current;
        if (app is null) return;
        // BeginInvoke queues RefreshLayout on the UI dispatcher and returns at once, so the
        // handler works from any thread and the layout refresh runs later.
        app.Dispatcher.BeginInvoke(new Action(RefreshLayout));
    }

    public void DoDragDrop(MkDataObject data)
    {
        // WPF's DoDragDrop blocks until the drop ends and offers only a move.
        DragDrop.DoDragDrop(App.Current.MainWindow, data, DragDropEffects.Move);
    }

    [ReactiveCommand]
    private void ShowPenSettings()
    {
        var window = new PenSettingsWindow
        {
            Owner = App.Current.MainWindow,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            ViewModel = new PenSettingsViewModel(),
        };

        // ShowDialog is modal and returns only after the settings window closes.
        window.ShowDialog();
    }

    [ReactiveCommand(CanExecute = nameof(CanRelocation))]
    private void Start()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.Nester.Start();
    }

    [ReactiveCommand(CanExecute = nameof(CanStart))]
    private void StartAll()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.Nester.StartAll();
    }

    [ReactiveCommand(CanExecute = nameof(CanStop))]
    private void Stop()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.Nester.Stop();
    }

    [ReactiveCommand(CanExecute = nameof(HasMarker))]
    private void Fit()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.ZoomFit();
    }

    [ReactiveCommand(CanExecute = nameof(HasMarker))]
    private void RedrawCanvas()
    {
        WorkspaceViewModel? work = CurrentWork;
        if (work is null) return;
        work.RefreshViews();
    }

    [ReactiveCommand(CanExecute = nameof(HasProject))]
    private void ShowItem(DockItemViewModel item) => item.IsOpen = true;

    [ReactiveCommand(CanExecute = nameof(HasProject))]
    private void ShowPrimaryPane() => PartDock.DockingItem.IsOpen = true;

    [ReactiveCommand(CanExecute = nameof(HasProject))]
    private void ShowSecondaryPane() => MarkerDock.DockingItem.IsOpen = true;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated Dispose calls do nothing after the first.
        if (disposed) return;
        if (disposing)
        {
            // Dispose managed resources
            disposables?.Dispose();

            // Settings are saved while the handler is still attached. The handler is then removed
            // so Settings.Default no longer holds a reference to this view model.
            SaveSettings();
            if (propertyChanged is not null)
            {
                Settings.Default.PropertyChanged -= propertyChanged;
                propertyChanged = null;
            }

            // Only the current workspace's undo history is cleared. Other open workspaces keep
            // theirs.
            var controller3 = CurrentWork;
            if (controller3 is not null)
            {
                var undo = controller3.History;
                if (undo is not null) undo.Clear();
            }
        }

        disposed = true;
    }

    protected void ThrowIfDisposed()
    {
        // Members call this first to reject use after Dispose.
        if (disposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }

    public bool CanSwitchNestingEngine => true;

    
    [ReactiveCommand]
    public void ShowNFP()
    {
    }

    private bool Contained()
    {
        // With no open document there is nothing to confirm. Otherwise All stops at the first
        // workspace that refuses, so later workspaces are not asked.
        if (ActiveDocument is null) return true;
        if (ActiveDocument.IsOpen is false) return true;
        return documentWorkspaces.Values.All(ConfirmWorkspaceClose);
    }

    private DockDocumentItemViewModel? ActiveDocument => CurrentWork?.DockingItem;

    /// <summary>The workspace may close: no nesting runs in it and its changes are saved or dropped.</summary>
    private static bool ConfirmWorkspaceClose(WorkspaceViewModel work) => !work.DocumentClosing();

    private static void SaveSettings()
    {
        Settings.Default.Save();
        LayoutSettings.Default.Save();
        ViewerSettings.Default.Save();
    }

    /// <summary>A part counts in the quantity to place when it belongs to an order.</summary>
    private static bool IsPartValid(MkPart part) => part.TotalQuantity > 0;

    /// <summary>
    /// Returns the total quantity, which the status bar sums as the quantity to place.
    /// </summary>
    private static int GetPartIndex(MkPart part) => part.TotalQuantity;

    private static string FormatSizeEntry(KeyValuePair<MkSize, SizeBundleItem> entry) => $"{entry.Key.Label}x{entry.Value.Total} ";

    /// <summary>
    /// Unlocked places are counted as successful placements, while locked ones are counted as fixed
    /// by IsPartRemovable.
    /// </summary>
    private static bool IsPartSelectable(MkPart part) => !part.IsLocked;

    private static bool IsPartVisible(MkPart part) => part.Remaining > 0;

    /// <summary>
    /// Summed over parts with Remaining above zero, this gives the remaining count in
    /// Nester.Result.
    /// </summary>
    private static int GetPartCount(MkPart part) => part.Remaining;

    private static bool IsPartRemovable(MkPart part) => part.IsLocked;
}
