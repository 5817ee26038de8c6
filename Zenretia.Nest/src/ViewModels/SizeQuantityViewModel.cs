using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels
{
    public partial class SizeQuantityViewModel : ReactiveObject
    {
        [Reactive]
        private MkSize _size;
        
        [Reactive]
        private int _quantity;
        
        public SizeQuantityViewModel(MkSize size, int quantity)
        {
            Size = size;
            Quantity = quantity;
        }
    }
}
