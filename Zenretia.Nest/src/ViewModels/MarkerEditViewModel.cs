using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Zenretia.Common;
using Zenretia.Interface;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Resources;
using Zenretia.Nest.Models;
using Zenretia.UI;

namespace Zenretia.Nest.ViewModels;

public partial class MarkerEditViewModel : ReactiveObject, IContext
{
	private readonly IDialogService _dialogService;
	private readonly IServiceProvider _serviceProvider;

	private IDialogService DialogService => _dialogService;
	private IServiceProvider ServiceProvider => _serviceProvider;

	[Reactive] public partial string MarkerName { get; set; }
	[Reactive] public partial double? Width { get; set; }
	[Reactive] public partial double? MaxLength { get; set; }
	[Reactive] public partial double? Margin { get; set; }
	private string[] MarkerNames { get; set; }
	[Reactive] public partial SettingUnit WidthSettingUnit { get; set; }
	[Reactive] public partial SettingUnit MaxLengthSettingUnit { get; set; }
	[Reactive] public partial SettingUnit MarginSettingUnit { get; set; }
	[Reactive] public partial DisplayUnit WidthUnit { get; set; }
	[Reactive] public partial DisplayUnit MaxLengthUnit { get; set; }
	[Reactive] public partial DisplayUnit MarginUnit { get; set; }
	[Reactive] public partial bool IsMarginVaild { get; set; }

	public SettingUnit[] WidthSettingUnitList { get; }
	public SettingUnit[] MaxLengthSettingUnitList { get; }
	public SettingUnit[] MarginSettingUnitList { get; }

	public MarkerEditViewModel(IDialogService dialogService)
	{
		_dialogService = dialogService;
		WidthSettingUnitList = MaxLengthSettingUnitList = MarginSettingUnitList = Enum.GetValues<SettingUnit>();
	}

	public bool ShowDialog(MkMarker marker, string[] markerNames)
	{
		this.WidthSettingUnit = (SettingUnit)marker.WidthUnit;
		this.MaxLengthSettingUnit = (SettingUnit)marker.MaxLengthUnit;
		this.MarginSettingUnit = (SettingUnit)marker.MarginUnit;

		this.MarkerName = marker.Name;
		this.Width = marker.Width;
		this.MaxLength = marker.MaxLength;
		this.Margin = marker.Margin;

		this.MarkerNames = [.. markerNames.Where(x => x != marker.Name)];

		bool? result = default;

		result = this._dialogService.ShowDialog(
			content: this,
			title: Strings.EditMarker);

		return result == true;
	}

	[ReactiveCommand]
	public void Apply()
	{
		this.MarkerName = this.MarkerName.Trim();

		if (String.IsNullOrEmpty(this.MarkerName))
		{
			MessageBox.Show(Strings.TheMarkerNameCannotBeBlank);
			return;
		}

		if (this.MarkerNames.Contains(this.MarkerName))
		{
			MessageBox.Show(Strings.TheMarkerNameAlreadyExists);
			return;
		}

		if (this.Width is null || this.MaxLength is null || this.Margin is null)
		{
			return;
		}

		if (this.IsMarginVaild is false)
		{
			return;
		}

		this._dialogService.SetResult(this, true);
	}

	[ReactiveCommand]
	public void Cancel() => this._dialogService.SetResult(this, false);

	private void OnWidthSettingUnitChanged(SettingUnit value)
	{
		this.WidthUnit = value is SettingUnit.inch_fraction or SettingUnit.inch_decimal ? DisplayUnit.inch_decimal : DisplayUnit.mm;
	}

	private void OnMaxLengthSettingUnitChanged(SettingUnit value)
	{
		this.MaxLengthUnit = value is SettingUnit.inch_fraction or SettingUnit.inch_decimal ? DisplayUnit.inch_decimal : DisplayUnit.mm;
	}

	private void OnMarginSettingUnitChanged(SettingUnit value)
	{
		this.MarginUnit = value is SettingUnit.inch_fraction or SettingUnit.inch_decimal ? DisplayUnit.inch_decimal : DisplayUnit.mm;
	}

	private void OnIsMarginVaildChanged(bool value)
	{
		this.IsMarginVaild = value;
	}
}
