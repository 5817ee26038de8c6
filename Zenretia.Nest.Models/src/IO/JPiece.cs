namespace Zenretia.Nest.IO;

public class JPiece
{
	private int id;

	private string name;

	private string size;

	private double? rotation;

	private double? rotationStep;

	private string material;

	private int? quantity;

	private JPieceShape shape;

	public int Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public string Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public double? Rotation
	{
		get
		{
			return rotation;
		}
		set
		{
			rotation = value;
		}
	}

	public double? RotationStep
	{
		get
		{
			return rotationStep;
		}
		set
		{
			rotationStep = value;
		}
	}

	public string Material
	{
		get
		{
			return material;
		}
		set
		{
			material = value;
		}
	}

	public int? Quantity
	{
		get
		{
			return quantity;
		}
		set
		{
			quantity = value;
		}
	}

	public JPieceShape Shape
	{
		get
		{
			return shape;
		}
		set
		{
			shape = value;
		}
	}
}
