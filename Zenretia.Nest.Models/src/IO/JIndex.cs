namespace Zenretia.Nest.IO;

public class JIndex
{
	private string version;

	public string Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}
}
