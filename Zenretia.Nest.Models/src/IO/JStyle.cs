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

	/// <summary>The design file of the style, as the project reader names it (<see cref="File"/>).</summary>
	[System.Obsolete("v0.5: use Payloads")]
	public JFile Payload
	{
		get => file;
		set => file = value;
	}

	/// <summary>The design files of the style, as the project reader names them (<see cref="Files"/>).</summary>
	public JFile[] Payloads
	{
		get => files;
		set => files = value;
	}
}
