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

    protected PropertyEditViewModel PropertyEdit => DockableTools.First<PropertyEditViewModel>(Main);

    private IServiceProvider ServiceProvider => services;

    [Reactive]
    public partial string Width { get; set; }

    [Reactive]
    public partial string MaxLength { get; set; }

    [Reactive]
    public partial bool HasPlaceSelection { get; set; }

    public MarkerDockViewModel(MainViewModel main) : base(main, Messages.Dooooock.Marqueur_Hdock)
    {
        markerAvailable = Main.MarkerAvailable;
        Options.Apply(DockOptions.Default);
        services = Main.Services;

        this.WhenAnyValue(e => e.Marker).Buffer(2, 1).Subscribe(
            e =>
            {
                if (e[0] is not null)
                    e[0].SizeGroups.CollectionChanged -= OnSizeGroupPropertyChanged;

                if (e[1] is not null)
                {
                    UpdatePlaceSelection(e[1]);
                    e[1].SizeGroups.CollectionChanged += OnSizeGroupPropertyChanged;
                    return;
                }

                HasPlaceSelection = false;
            });
        this.WhenAnyValue(e => e.Marker).Subscribe(UpdateSizeText);
    }

    private void OnSizeGroupPropertyChanged(object sender, NotifyChildPropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(MkSizeGroup.Bundle))
        {
            UpdatePlaceSelection(Marker);
        }
    }

    [ReactiveCommand(CanExecute = nameof(markerAvailable))]
    public void EditMarker()
    {
        if (Marker is null)
            return;

        if (Project is null)
            return;

        var vm = ServiceProvider.GetRequiredService<MarkerEditViewModel>();

        if (!vm.Open(Marker, [.. Project.Markers.Select(m => m.Name)]))
            return;

        Marker.Width = vm.Width!.Value;
        Marker.Height = vm.Height!.Value;
        Marker.Margin = vm.Margin!.Value;
        Marker.Refresh();
        Marker.Name = vm.MarkerName!;
        Marker.DefaultHeightUnit = (int)vm.HeightCmIn;
        Marker.DefaultMarginUnit = (int)vm.MarginUnit;
        Marker.DefaultWidthUnit = (int)vm.Unit;

        if (Workspace is { } workspace)
            workspace.Document.Title = vm.MarkerName!;

        if (vm.Unit is DisplayUnit.Centimeters)
        {
            Width = string.Format(bl.CADwith_cmwith_in, Marker.Width.ToUnitText(vm.Unit), Marker.Width.ToUnitText(DisplayUnit.Inches));
        }
        else
        {
            Width = string.Format(bl.CADwith_cmwith_in, Marker.Width.ToUnitText(vm.Unit), Marker.Width.ToUnitText(DisplayUnit.Centimeters));
        }

        if (vm.HeightCmIn is DisplayUnit.Meters)
        {
            MaxLength = string.Format(bl.CADheight_cmheight_in, Marker.Height.ToUnitText(vm.HeightCmIn), Marker.Height.ToUnitText(DisplayUnit.Yards));
        }
        else
        {
            MaxLength = string.Format(bl.CADheight_cmheight_in, Marker.Height.ToUnitText(vm.HeightCmIn), Marker.Height.ToUnitText(DisplayUnit.Meters));
        }
        Main.LoadImage(null);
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

        control = vm.Control;
        bundleInfo = Marker.Bundle.ToBundleInfos();

        foreach (var info in Marker.Groups.Select(e => new SizeGroupInfo { Groups = e }))
            groupInfo.AddRange(info);

        SizeBundle.Edit(control, bundleInfo, groupInfo, Marker.Sizes.First(e => e.Visible).Name);

        if (vm.Open())
        {
            var normal = vm.Control.Bundle.ToSizeBundle();
            var reverse = vm.Control.Groups.Select(
                e => e.Select(g => new MkSizeGroup(g.Name, g.NormalPly, g.ReversePly, g.Easing)).ToArray()).ToArray();

            Marker.Bundle = normal;
            Marker.Groups = reverse;

            PropertyEdit.Refresh();
            Main.LoadImage(null);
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

        var currentWidthUnit = (DisplayUnit)marker.DefaultWidthUnit;

        if (currentWidthUnit is DisplayUnit.Centimeters)
        {
            Width = string.Format(bl.CADwith_cmwith_in, marker.Width.ToUnitText(currentWidthUnit), marker.Width.ToUnitText(DisplayUnit.Inches));
        }
        else
        {
            Width = string.Format(bl.CADwith_cmwith_in, marker.Width.ToUnitText(currentWidthUnit), marker.Width.ToUnitText(DisplayUnit.Centimeters));
        }

        var currentHeightUnit = (DisplayUnit)marker.DefaultHeightUnit;

        if (currentHeightUnit is DisplayUnit.Meters)
        {
            MaxLength = string.Format(bl.CADheight_cmheight_in, marker.Height.ToUnitText(currentHeightUnit), marker.Height.ToUnitText(DisplayUnit.Yards));
        }
        else
        {
            MaxLength = string.Format(bl.CADheight_cmheight_in, marker.Height.ToUnitText(currentHeightUnit), marker.Height.ToUnitText(DisplayUnit.Meters));
        }
    }
}
