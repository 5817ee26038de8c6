namespace Zenretia.Nest.IO;

public class JPart
{
	private int id;

	private int styleId;

	private string name;

	private string size;

	private bool flip;

	private double initialAngle;

	private double rotationStep;

	private double buffer;

	private string material;

	private int quantity;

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

	public int StyleId
	{
		get
		{
			return styleId;
		}
		set
		{
			styleId = value;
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

	public bool Flip
	{
		get
		{
			return flip;
		}
		set
		{
			flip = value;
		}
	}

	public double InitialAngle
	{
		get
		{
			return initialAngle;
		}
		set
		{
			initialAngle = value;
		}
	}

	public double RotationStep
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

	public double Buffer
	{
		get
		{
			return buffer;
		}
		set
		{
			buffer = value;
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

	public int Quantity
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
}
