namespace Zenretia.Nest.IO;

public class JStyle
{
	private int id;

	private JFile file;

	private JFile[] files;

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

	[System.Obsolete("v0.5: use Files")]
	public JFile File
	{
		get
		{
			return file;
		}
		set
		{
			file = value;
		}
	}

	public JFile[] Files
	{
		get
		{
			return files;
		}
		set
		{
			files = value;
		}
	}
}
