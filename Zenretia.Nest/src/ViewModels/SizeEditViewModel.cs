using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Zenretia.Geometrics;
using Zenretia.Nest.ViewModels;
using Zenretia.Interface;
using Zenretia.Nest.Configurations;

namespace Zenretia.Nest.ViewModels
{
	public partial class SizeEditViewModel : ReactiveObject, IContext, IWindowPlacement
	{
		private readonly IDialogService dialogService;
		private readonly SizeEditControlViewModel sizeEdit = new SizeEditControlViewModel();
		public SizeEditControlViewModel SizeEdit { get => sizeEdit; }

		private IDialogService DialogService => dialogService;

		public SizeEditViewModel(IDialogService dialogService)
		{
			this.dialogService = dialogService;
		}

		public bool ShowDialog()
		{
			return DialogService.ShowDialog(this, Resources.Strings.SizeBundle, ResizeMode.NoResize, new Size(350, 350), new Size(350, 350)) == true;
		}

		[ReactiveCommand]
		public void Apply()
		{
			CCollection<SizeBundleInfo> info = SizeEdit.SizeBundles;
			if (info.Any(a => a.Total == null || a.Normal == null || a.Reverse == null)) return;

			DialogService.SetResult(this, true);
		}

		[ReactiveCommand]
		public void Cancel()
		{
			DialogService.Close(this);
		}
	}
}
