using System.Windows.Media;
using Zenretia.CAD;
using Zenretia.CAD.Models;
using static Zenretia.Nest.PixelBitmap;

namespace Zenretia.Nest.ViewModels
{
    public partial class PieceInfo : ReactiveObject
    {
        public CPiece Sample { get; }
        public List<CPiece> Pieces { get; }
        public ImageSource Thumbnail { get; }
        public CPieceData OriginPST { get; set; }

        [Reactive]
        public partial int TotalQuantity { get; set; }

        [Reactive]
        public partial string Material { get; set; }

        public PieceInfo(CPiece samplePiece, List<CPiece> pieces, string material = "")
        {
            Sample = samplePiece;
            Pieces = [.. pieces];
            Thumbnail = Sample.Path!.ToBitmap().ToBitmapSource();
            Material = Sample.PieceData.Material?.Name ?? material;
            this.WhenAnyValue(
                x => x.Sample.PieceData.Quantity,
                x => x.Sample.PieceData.Flip
            ).Subscribe(a => TotalQuantity = a.Item1 * (a.Item2 ? 2 : 1));
        }
    }
}
