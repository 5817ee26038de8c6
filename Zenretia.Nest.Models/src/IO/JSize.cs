namespace Zenretia.Nest.IO;

public class JSize
{
	private int styleId;

	private string name;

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
}
