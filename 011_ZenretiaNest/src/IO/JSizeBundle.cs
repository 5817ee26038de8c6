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
}
