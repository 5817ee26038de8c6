using Microsoft.Win32;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Zenretia.Nest.Resources;
using Zenretia.Interface;

namespace Zenretia.Nest.ViewModels;

public partial class InvalidPatternListViewModel : ReactiveObject, IContext
{
	private readonly IDialogService _dialogService;

	private string _filePath;

	[Reactive] public partial List<string> PatternNames { get; set; }

	public InvalidPatternListViewModel(IDialogService dialogService)
	{
		_dialogService = dialogService;
		_filePath = string.Empty;
		PatternNames = [];
	}

	private IDialogService DialogService => _dialogService;

	[ReactiveCommand]
	public void SaveText()
	{
		string s = string.IsNullOrEmpty(_filePath)
			? Strings.Invalid_patterns
			: $"{Path.GetFileNameWithoutExtension(_filePath)}_invalid_pattern{Strings.Invalid_patterns}";

		bool? result = default;
		SaveFileDialog? fileDialog = default;

		fileDialog = new()
		{
			InitialDirectory = Environment.CurrentDirectory,
			Filter = $"{FileTypes.TextExtension} | *{FileTypes.Text}",
			FileName = $"{s}{FileTypes.Text}",
		};

		result = fileDialog.ShowDialog();
		if (result == null || !(bool)result) return;

		File.WriteAllLines(
			fileDialog.FileName,
			[.. this.PatternNames]);

		ProcessStartInfo info = new();
		info.FileName = fileDialog.FileName;
		info.UseShellExecute = true;
		Process.Start(info);
	}

	[ReactiveCommand]
	public void Close() => this.DialogService.Close(this);

	public void ShowDialog(List<string> patternNames, string filePath)
	{
		this.PatternNames = patternNames;
		_filePath = filePath;

		this.DialogService.Show(
			this,
			Strings.Invalid_patterns,
			System.Windows.ResizeMode.CanResize,
			new(640, 800),
			new(320, 400));
	}
}
