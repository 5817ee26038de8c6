using System.Collections.ObjectModel;
using System.Reactive.Linq;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Common;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels;

public partial class MarkerDockViewModel : DockingToolViewModel
{
    private readonly IObservable<bool> markerAvailable;
    private readonly IServiceProvider services;

    protected PropertyEditViewModel PropertyEdit => Main.PropertyEdit;

    private IServiceProvider ServiceProvider => services;

    [Reactive]
    public partial string Width { get; set; }

    [Reactive]
    public partial string MaxLength { get; set; }

    [Reactive]
    public partial bool HasPlaceSelection { get; set; }

    public MarkerDockViewModel(MainViewModel main) : base(main, Resources.Strings.Marker)
    {
        markerAvailable = Main.MarkerAvailable;
        services = Main.Services;

        this.WhenAnyValue(e => e.Marker).Subscribe(
            e =>
            {
                if (e is not null)
                {
                    UpdatePlaceSelection(e);
                    return;
                }

                HasPlaceSelection = false;
            });
        this.WhenAnyValue(e => e.Marker).Subscribe(UpdateSizeText);
    }

    private void UpdatePlaceSelection(MkMarker marker)
    {
        HasPlaceSelection = marker.PlaceSelection.Any();
    }

    [ReactiveCommand(CanExecute = nameof(markerAvailable))]
    public void EditMarker()
    {
        if (Marker is null)
            return;

        if (Project is null)
            return;

        var vm = ServiceProvider.GetRequiredService<MarkerEditViewModel>();

        if (!vm.ShowDialog(Marker, [.. Project.Markers.Select(m => m.Name)]))
            return;

        Marker.Width = vm.Width!.Value;
        Marker.MaxLength = vm.MaxLength!.Value;
        Marker.Margin = vm.Margin!.Value;
        Marker.InvalidateGeometry();
        Marker.Name = vm.MarkerName!;
        Marker.MaxLengthUnit = (int)vm.MaxLengthSettingUnit;
        Marker.MarginUnit = (int)vm.MarginSettingUnit;
        Marker.WidthUnit = (int)vm.WidthSettingUnit;

        if (Workspace is { } workspace)
            workspace.DockingItem.Title = vm.MarkerName!;

        if (vm.WidthUnit is DisplayUnit.cm)
        {
            Width = string.Format(Resources.Strings.CADwith_cmwith_in, Marker.Width.ToUnitString(vm.WidthUnit), Marker.Width.ToUnitString(DisplayUnit.inch_decimal));
        }
        else
        {
            Width = string.Format(Resources.Strings.CADwith_cmwith_in, Marker.Width.ToUnitString(vm.WidthUnit), Marker.Width.ToUnitString(DisplayUnit.cm));
        }

        if (vm.MaxLengthUnit is DisplayUnit.m)
        {
            MaxLength = string.Format(Resources.Strings.CADheight_cmheight_in, Marker.MaxLength.ToUnitString(vm.MaxLengthUnit), Marker.MaxLength.ToUnitString(DisplayUnit.yd));
        }
        else
        {
            MaxLength = string.Format(Resources.Strings.CADheight_cmheight_in, Marker.MaxLength.ToUnitString(vm.MaxLengthUnit), Marker.MaxLength.ToUnitString(DisplayUnit.m));
        }
        Workspace?.RefreshViews();
    }

    [ReactiveCommand(CanExecute = nameof(markerAvailable))]
    public void EditSizeBundle()
    {
        if (Marker is null)
            return;

        if (Project is null)
            return;

        var vm = ServiceProvider.GetRequiredService<SizeEditViewModel>();

        SizeEditControlViewModel control;
        CCollection<SizeBundleInfo> bundleInfo;
        CCollection<SizeGroupInfo> groupInfo = [];

        control = vm.SizeEdit;
        bundleInfo = SizeBundleInfo.Create(Marker.SizeBundle);

        foreach (var groups in Marker.SizeGroups)
        {
            var info = new SizeGroupInfo();
            info.AddRange(groups);
            groupInfo.Add(info);
        }

        control.Update(bundleInfo, groupInfo, Marker.Sizes.First(e => e.IsSample).Name);

        if (vm.ShowDialog())
        {
            var normal = SizeBundleInfo.Create(vm.SizeEdit.SizeBundles);
            var reverse = vm.SizeEdit.SizeGroups.Select(
                e => e.Select(g => new MkSizeGroup(g.Size, g.IsNormal, g.Quantity, g.Color)).ToArray()).ToArray();

            Marker.UpdateSizeBundle(normal);
            Marker.UpdateSizeGroup(reverse);
            UpdatePlaceSelection(Marker);

            PropertyEdit.Refresh();
            Workspace?.RefreshViews();
        }
    }

    private void UpdateSizeText(MkMarker marker)
    {
        if (marker is null)
        {
            if (Width != string.Empty)
                Width = string.Empty;

            if (MaxLength != string.Empty)
                MaxLength = string.Empty;

            return;
        }

        var currentWidthUnit = (DisplayUnit)marker.WidthUnit;

        if (currentWidthUnit is DisplayUnit.cm)
        {
            Width = string.Format(Resources.Strings.CADwith_cmwith_in, marker.Width.ToUnitString(currentWidthUnit), marker.Width.ToUnitString(DisplayUnit.inch_decimal));
        }
        else
        {
            Width = string.Format(Resources.Strings.CADwith_cmwith_in, marker.Width.ToUnitString(currentWidthUnit), marker.Width.ToUnitString(DisplayUnit.cm));
        }

        var currentHeightUnit = (DisplayUnit)marker.MaxLengthUnit;

        if (currentHeightUnit is DisplayUnit.m)
        {
            MaxLength = string.Format(Resources.Strings.CADheight_cmheight_in, marker.MaxLength.ToUnitString(currentHeightUnit), marker.MaxLength.ToUnitString(DisplayUnit.yd));
        }
        else
        {
            MaxLength = string.Format(Resources.Strings.CADheight_cmheight_in, marker.MaxLength.ToUnitString(currentHeightUnit), marker.MaxLength.ToUnitString(DisplayUnit.m));
        }
    }
}
