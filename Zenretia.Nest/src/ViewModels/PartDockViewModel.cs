using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.CAD.Models;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.UI;

namespace Zenretia.Nest.ViewModels;

public partial class PartDockViewModel : DockingToolViewModel
{
    [Reactive]
    public partial bool ApplyAllSizes { get; set; }

    [Reactive]
    public partial double? Buffer { get; set; }

    [Reactive]
    public partial double? AddQuantity { get; set; }

    [Reactive]
    [System.Diagnostics.CodeAnalysis.MemberNotNull("field")]
    public partial MkPart? LastSelectPart { get; set; }

    [Reactive]
    public partial bool HasSelectedPart { get; set; }


    private readonly IServiceProvider _serviceProvider;

    private IServiceProvider Services
    {
        get { return _serviceProvider; }
    }


    public PartDockViewModel(MainViewModel main) : base(main, Resources.Strings.Part)
    {
        this.WhenAnyValue(x => x.Marker)
            .Buffer(2, 1) // Rx.NET
            .Subscribe(OnMarkersChanged);

        _serviceProvider = Main.Services;
    }

    private void OnMarkersChanged(IList<MkMarker?> markers)
    {
        var oldMarker = markers[0];
        if (oldMarker != null)
        {
            oldMarker.Parts.ChildPropertyChanged -= OnPartPropertyChanged;
        }

        var newMarker = markers[1];
        if (newMarker != null)
        {
            newMarker.Parts.ChildPropertyChanged += OnPartPropertyChanged;
            OnMarkerChanged(newMarker);
        }
    }

    private void OnPartPropertyChanged(object? sender, NotifyChildPropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(MkPart.Angle) && e.PropertyName != nameof(MkPart.IsSelected))
        {
            return; // Ignore property change events that are not "Angle" or "IsSelected"
        }

        if (e.Obj is not MkPart part)
        {
            return; // Ignore events where the sender is not an MkPart instance
        }

        OnMarkerChanged(Marker);
    }

    private (MkPart? part, double? buffer) GetLastSelectPart(MkMarker? marker)
    {
        if (marker is null)
        {
            return (null, null);
        }

        MkPart? selectedPart = null;
        var allSameBuffer = true;
        foreach (var part in marker.Parts)
        {
            if (!part.IsMaster)
                continue;

            if (part.IsSelected)
            {
                if (selectedPart == null)
                {
                    selectedPart = part;
                }
                else if (part.Buffer != selectedPart.Buffer)
                {
                    allSameBuffer = false;
                    break;
                }
            }
        }

        return (selectedPart, allSameBuffer ? selectedPart?.Buffer : null);
    }

    private void OnMarkerChanged(MkMarker? marker)
    {
        (var lastSelectedPart, var buffer) = GetLastSelectPart(marker);
        LastSelectPart = lastSelectedPart!;
        Buffer = buffer;
        AddQuantity = LastSelectPart?.Quantity;
    }


    [ReactiveCommand]
    public async Task EditPart()
    {
        if (Marker is null)
            return;

        if (Project is null)
            return;

        var patternEditViewModel = Services.GetRequiredService<PatternEditViewModel>();

        var parts = Marker.Parts
            .Where(x => x.IsEnabled)
            .ToList();
        var piece = parts
            .Select(x => x.Piece)
            .Distinct().ToList();
        if (!patternEditViewModel.ShowDialog(piece, Marker.SizeBundle, Marker.Material))
        {
            return;
        }

        Mouse.OverrideCursor = Cursors.Wait;
        await Task.Run(() =>
        {
            var marker = Marker;
            var pieceGroups = patternEditViewModel.Pieces(marker.Material);
            marker.UpdatePiece(pieceGroups.SelectMany(x => x).ToList());
        });

        UndoHistory? history = History;
        if (history is not null)
        {
            history.Clear();
        }

        Workspace?.RefreshViews();
        Mouse.OverrideCursor = null;
    }

    [ReactiveCommand]
    private void AddAngle(double angle)
    {
        {
            if (Project is null)
            {
                throw new InvalidOperationException("Ui invoked before operation.");
            }

            var undoHistory = History;
            undoHistory!.Execute(context =>
                context.AddPartAngle(GetPartsNoPackets(), angle), false);
        }
    }

    [ReactiveCommand]
    private void SetRotation(double rotation)
    {
        {
            var undoHistory = History;
            undoHistory!.Execute(context =>
                context.SetPartRotation(GetPartsNoPackets(), (PieceRotation)(int)rotation), false);
        }
    }

    [ReactiveCommand]
    private void SetBuffer()
    {
        if (Buffer is null)
        {
            return;
        }

        {
            var buffer = Math.Max(0.0, Buffer.Value);
            var parts = GetCurrSetList().ToList();
            var undoHistory = History;
            if (!undoHistory!.Execute(context => context.SetPartBuffer(parts, buffer), false))
                return;
        }

        WorkspaceViewModel? project = Workspace;
        if (project is null)
            return;

        project.InvalidateArrange();
    }

    [ReactiveCommand]
    private void SetAddQuantity()
    {
        int quantity;
        if (AddQuantity == null || Marker == null)
            return;
        else
            quantity = Math.Max(0, (int)AddQuantity.Value);

        {
            var parts = GetSamePieceParts();
            foreach (var part in parts)
            {
                part.Quantity = quantity;
                Marker.TrimOverflowPlaces(part.Master);
            }
        }

        Marker.InvalidateCounter();
        Marker.InvalidateMeasure();

        // Marker变更时重参与算
        Workspace?.InvalidateArrange();

        // 刷新CAD
        Workspace?.RefreshViews();
    }

    private List<MkPart> GetCurrSetList()
    {
        if (ApplyAllSizes)
        {
            return GetPartsNoPackets();
        }

        return Marker!.Parts.Selection.ToList();
    }

    private List<MkPart> GetPartsNoPackets()
    {
        List<MkPart> parts = new();
        var list = Marker!.Parts.Selection.ToList();
        if (list.Count == 0)
        {
            if (LastSelectPart != null)
            {
                //没有选中板件时
                list.Add(LastSelectPart);
            }
        }

        foreach (var mainpart in list)
        {
            var plist = Marker!.Parts
                .Where(w => w.IsEnabled)
                .Where(w => w.Master.Piece == mainpart.Master.Piece)
                .Where(w => !ApplyAllSizes ? w == mainpart.Master : w.Name == mainpart.Name);
            foreach (var part in plist)
            {
                if (part != mainpart.Master && !part.IsMaster)
                {
                    continue;
                }

                parts.Add(part);
            }
        }

        return parts.Distinct().ToList();
    }

    private List<MkPart> GetSamePieceParts()
    {
        List<MkPart> parts = new();
        foreach (var item in Marker!.Parts.Selection)
        {
            foreach (var part in Marker.Parts)
            {
                if (part.Name == item.Name)
                {
                    parts.Add(part);
                }
            }
        }

        return parts.Distinct().ToList();
    }
}
