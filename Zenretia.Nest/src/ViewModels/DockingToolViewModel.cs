using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.Windows.Docking;

namespace Zenretia.Nest.ViewModels;

public abstract class DockingToolViewModel : ClientViewModel
{
    public DockToolItemViewModel DockingItem { get; }

    public override WorkspaceViewModel? Workspace => Main.CurrentWork;

    public override CardViewModel? Card =>
        Workspace is not { } work ?
        null :
        work.Card;

    public override StackViewModel? Stack =>
        Workspace is not { } work ?
        null :
        work.Stack;

    public override LayoutViewModel? Layout =>
        Workspace is not { } work ?
        null :
        work.Layout;

    public override NestingViewModel? Nester =>
        Workspace is not { } work ?
        null :
        work.Nester;

    public override MkMarker? Marker =>
        Workspace is not { } work ?
        null :
        work.Marker;

    public override UndoHistory? History =>
        Workspace is not { } work ?
        null :
        work.History;


    public DockingToolViewModel(MainViewModel main, string name) : base(main)
    {
        var tool = new DockToolItemViewModel()
        {
            Name = name,
            DesiredImageSize = new Size(18, 18),
            Dock = Side.Bottom,
            IsAutoHidden = true,
        };
        DockingItem = tool;

        this.WhenAnyValue(static v => v.Main.CurrentWork)
            .Subscribe(_ => this.RaisePropertyChanged(nameof(Workspace)));

        this.WhenAnyValue(static v => v.Workspace)
            .Subscribe(_ =>
            {
                this.RaisePropertyChanged(nameof(Card));
                this.RaisePropertyChanged(nameof(Stack));
                this.RaisePropertyChanged(nameof(Layout));
                this.RaisePropertyChanged(nameof(Nester));
                this.RaisePropertyChanged(nameof(Marker));
                this.RaisePropertyChanged(nameof(History));
            });
    }
}
