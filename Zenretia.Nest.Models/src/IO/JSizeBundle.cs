namespace Zenretia.Nest.IO;

public class JSizeBundle
{
	private int styleId;

	private string size;

	private int bundle;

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

	public int Bundle
	{
		get
		{
			return bundle;
		}
		set
		{
			bundle = value;
		}
	}

	/// <summary>The size, as the project reader names it (<see cref="Size"/>).</summary>
	public string SizeName
	{
		get => size;
		set => size = value;
	}

	/// <summary>The bundles of the size, as the project reader names them (<see cref="Bundle"/>).</summary>
	public int Quantity
	{
		get => bundle;
		set => bundle = value;
	}
}
