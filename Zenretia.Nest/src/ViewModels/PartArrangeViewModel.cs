/*
 * Provides part-arrangement commands that act on the workspace's shared marker. Each component
 * property reads through the workspace given at construction. The select commands are enabled only
 * while the main view model's HasProject stream reports true.
 */
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels;

public partial class PartArrangeViewModel : ClientViewModel
{
    /// <summary>
    /// Copied from main so the generated commands can name it as their CanExecute source.
    /// </summary>
    private readonly IObservable<bool> hasProject;
    private readonly WorkspaceViewModel workspace;

    public override WorkspaceViewModel? Workspace => workspace;
    public override CardViewModel? Card => Workspace?.Card;
    public override StackViewModel? Stack => Workspace?.Stack;
    public override LayoutViewModel? Layout => Workspace?.Layout;
    public override NestingViewModel? Nester => Workspace?.Nester;
    public override MkMarker? Marker => Workspace?.Marker;
    public override Nest.Operations.UndoHistory? History => Workspace?.History;

    /// <summary>Whether this view of the parts is the one the workspace shows.</summary>
    [Reactive] public partial bool IsActive { get; set; }

    public PartArrangeViewModel(MainViewModel main, WorkspaceViewModel workspace) : base(main)
    {
        hasProject = main.HasProject;
        this.workspace = workspace;
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    internal virtual void SelectAll()
    {
        // Marker is read into a local once, so the null check and the call use the same instance.
        // Without a marker, the command does nothing.
        var marker = Marker;
        if (marker == null) return;
        marker.Parts.Selection.SelectAll();
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    internal virtual void UnselectAll()
    {
        var marker = Marker;
        if (marker == null) return;
        marker.Parts.Selection.Clear();
    }
}
