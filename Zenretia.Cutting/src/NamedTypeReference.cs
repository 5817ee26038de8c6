/// <summary>
/// Names a type directly instead of wrapping another, reporting kind Named and storing an object
/// Value and an integer Ordinal that it neither checks nor uses.
/// </summary>
internal class NamedTypeReference : TypeSignature
{
	private object value;

	private int ordinal;

	public object Value
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
		}
	}

	public int Ordinal
	{
		get
		{
			return ordinal;
		}
		set
		{
			ordinal = value;
		}
	}

	public override TypeElementKind ElementKind
	{
		get
		{
			return TypeElementKind.Named;
		}
	}

	public override bool IsNamed
	{
		get
		{
			return true;
		}
	}

	public NamedTypeReference(string x)
		: base(x)
	{
	}
}
