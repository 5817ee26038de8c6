/// <summary>
/// Holds one record's settable id, label, byte payload, locked and hidden flags, tag text and kind
/// byte, and checks none of these values when they are set.
/// </summary>
internal class FormatInfo
{
	private int id;

	private string label;

	private byte[] payload;

	private bool isLocked;

	private bool isHidden;

	private string tag;

	private byte kind;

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

	public string Label
	{
		get
		{
			return label;
		}
		set
		{
			label = value;
		}
	}

	public byte[] Payload
	{
		get
		{
			return payload;
		}
		set
		{
			payload = value;
		}
	}

	public bool IsLocked
	{
		get
		{
			return isLocked;
		}
		set
		{
			isLocked = value;
		}
	}

	public bool IsHidden
	{
		get
		{
			return isHidden;
		}
		set
		{
			isHidden = value;
		}
	}

	/// <summary>
	/// True whenever Kind is nonzero, whatever Tag holds, so a record with Tag text but Kind 0
	/// reports false.
	/// </summary>
	public bool HasTag
	{
		get
		{
			return kind != 0;
		}
	}

	public string Tag
	{
		get
		{
			return tag;
		}
		set
		{
			tag = value;
		}
	}

	public byte Kind
	{
		get
		{
			return kind;
		}
		set
		{
			kind = value;
		}
	}
}
