using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
	public class MkLogo
	{
		public SKBitmap? Bitmap { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }

		public double Angle { get; set; }
		public double X { get; set; }
		public double Y { get; set; }

		public Matrix3x2d GetPaintingMatrix()
		{
			var m = Matrix3x2d.ScaleFactor(DataTables.GetDouble(1), DataTables.GetDouble(2)).Rotate(AngleUtil.Deg2Rad(Angle)).Translate(X, Y);
			return m;
		}

		public BoundsD GetPaintingBounds()
		{
			var w = Width * DataTables.GetDouble(3);
			var h = Height * DataTables.GetDouble(3);
			return new BoundsD(-w, -h, w, h);
		}
	}
}
