using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Runtime.CompilerServices;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels;

public partial class NestingDialogViewModel : ReactiveObject
{
	[Reactive] public partial DialogViewModel Dialog { get; set; }
	[Reactive] public partial NestingOptionsViewModel Options { get; set; }

	public NestingDialogViewModel(MkProject project, NestingOptionsViewModel? options)
	{
		this.Dialog = new();
		this.Options = options ?? new();
	}

	[ReactiveCommand]
	public void Submit()
	{
		double? a = this.Options.Accuracy;
		if (a == null) return;
		this.Dialog.Close(true);
	}

	[ReactiveCommand]
	public void Cancel() => this.Dialog.Close(false);
}
