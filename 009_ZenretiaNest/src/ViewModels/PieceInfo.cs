using System.Windows.Media;
using Zenretia.CAD;
using Zenretia.CAD.Models;
using static Zenretia.SkiaSharp.PixelBitmap;

namespace Zenretia.Nest.ViewModels
{
    public class PieceInfo : ReactiveObject
    {
        public CPiece Sample { get; }
        public List<CPiece> Pieces { get; }
        public ImageSource Thumbnail { get; }
        public CPieceData OriginPST { get; set; }

        [Reactive]
        public int TotalQuantity { get; set; }

        [Reactive]
        public string Material { get; set; }

        public PieceInfo(CPiece samplePiece, List<CPiece> pieces, string material = "")
        {
            Sample = samplePiece;
            Pieces = [.. pieces];
            Thumbnail = Sample.Path!.ToBitmap().ToBitmapSource();
            Material = Sample.Material?.Name ?? material;
            this.WhenAnyValue(
                x => x.Sample.PST!.Quantity,
                x => x.Sample.PST!.Flip
            ).Subscribe(a => TotalQuantity = a.Item1 * (a.Item2 ? 2 : 1));
        }
    }
}
