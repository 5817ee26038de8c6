using NetTopologySuite.Geometries;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
	public class MkDrillHole
	{
		Vector2d fPosition;
		double fDiameter;
		DrillHoleMirrorType fMirrorType;

		public MkDrillHole(Vector2d position)
		{
			fPosition = position;
		}

		public Vector2d Position
		{
			get => fPosition;
			set => fPosition = value;
		}

		public double Diameter
		{
			get => fDiameter;
			set => fDiameter = value;
		}

		public DrillHoleMirrorType MirrorType
		{
			get => fMirrorType;
			set => fMirrorType = value;
		}

		public MkDrillHole Transform(Matrix3x2d m)
		{
			Position = Vector2d.Transform(Position, m);
			return this;
		}

		public Vector2d Center => Position;

		public Vector2d Point => Position;

		public Geometry Shape => GetGeometry();

		public Geometry GetGeometry()
		{
			return new Point(Position.X, Position.Y);
		}

		public Geometry GetStrokeGeometry()
		{
			float x = (float)Position.X;
			float y = (float)Position.Y;
			float d = DataTables.GetFloat(11);

			LineString line1 = new LineString([
				new Coordinate(x - d, y),
				new Coordinate(x + d, y)
			]);

			LineString line2 = new LineString([
				new Coordinate(x, y - d),
				new Coordinate(x, y + d)
			]);

			return new GeometryCollection([line1, line2]);
		}

		public static DrillHoleMirrorType GetMirrorTypeFromTiipCode3(int code3)
		{
			return code3 switch
			{
				1 => DrillHoleMirrorType.Sides,
				2 => DrillHoleMirrorType.Ends,
				_ => DrillHoleMirrorType.None,
			};
		}
	}
}
