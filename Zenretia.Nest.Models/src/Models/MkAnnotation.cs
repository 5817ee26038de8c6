using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
	public class MkAnnotation
	{
		public double X { get; set; }
		public double Y { get; set; }
		public double Angle { get; set; }
		public string Content { get; set; }
		public double Height { get; set; }
		public double WidthFactor { get; set; } = DataTables.GetDouble(1);

		public string Text { get => Content; set => Content = value; }
		public double Size => Height;
		public double Scale { get => WidthFactor; set => WidthFactor = value; }
		public double Rotation { get => Angle; set => Angle = value; }
		public double AnchorX { get => X; set => X = value; }
		public double AnchorY { get => Y; set => Y = value; }

		public MkAnnotation() { }

		public MkAnnotation Transform(Matrix3x2d m)
		{
			var p = new Vector2d(X, Y);
			p = Vector2d.Transform(p, m);

			return new MkAnnotation
			{
				X = p.X,
				Y = p.Y,
				Angle = Angle,
				Height = Height,
				WidthFactor = WidthFactor,
				Content = Content,
			};
		}

		public SKMatrix GetSKMatrix()
		{
			var matrix = SKMatrix.Identity;
			matrix = matrix.PostConcat(SKMatrix.CreateScale((float)Height, (float)Height));
			matrix = matrix.PostConcat(SKMatrix.CreateScale((float)WidthFactor, 1));
			matrix = matrix.PostConcat(SKMatrix.CreateScale(DataTables.GetFloat(3), DataTables.GetFloat(19)));
			matrix = matrix.PostConcat(SKMatrix.CreateRotationDegrees((float)Angle));
			matrix = matrix.PostConcat(SKMatrix.CreateTranslation((float)X, (float)Y));
			return matrix;
		}
	}
}
