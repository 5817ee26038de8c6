using System.Windows;
using System.Windows.Input;
using Zenretia.CAD.Models;
using Zenretia.Interface;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels
{
    public partial class PatternEditViewModel(IDialogService dialogService) : ReactiveObject, IContext, IWindowPlacement, IFirstActivated
    {
        private PatternEditControlViewModel? _PatternEdit;

        public PatternEditControlViewModel? PatternEdit
        {
            get => _PatternEdit;
            set => _PatternEdit = value;
        }

        private IDialogService _DialogService => dialogService;

        public List<List<CPiece>> Pieces(string material) => _PatternEdit!.Pieces(material);

        public bool ShowDialog(List<CPiece> pieceList, MkSizeBundle sizebundle, string material)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            PatternEdit = new PatternEditControlViewModel(pieceList, sizebundle, material);
            return _DialogService.ShowDialog(
                this,
                Resources.Strings.Pattern,
                ResizeMode.NoResize,
                new(640, 480),
                new(640, 480)
            ) is true;
        }

        [ReactiveCommand]
        public void Cancel()
        {
            if (PatternEdit is null) return;
            _DialogService.SetResult(this, false);
        }

        public void FirstActivated(object? sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
    }
}
