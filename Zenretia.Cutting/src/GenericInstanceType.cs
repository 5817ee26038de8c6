/// <summary>
/// Wraps an element type signature as a generic instantiation whose Name is the element's name plus
/// a suffix built from Arguments, and also exposes a fixed integer lookup.
/// </summary>
internal sealed class GenericInstanceType : TypeSpecification
{
	private string cachedArgumentSuffix;

	public TypeSignature[] Arguments;

	public override TypeElementKind ElementKind
	{
		get
		{
			return TypeElementKind.GenericInstance;
		}
	}

	public override bool IsGenericInstance
	{
		get
		{
			return true;
		}
	}

	public bool HasArguments
	{
		get
		{
			return Arguments != null && Arguments.Length != 0;
		}
	}

	public GenericInstanceType(TypeSignature x)
		: base(x)
	{
	}

	public override string Name
	{
		get
		{
			return base.Name + GetArgumentSuffix();
		}
	}

	/// <summary>
	/// Built on the first Name read and then reused; null or empty Arguments give an empty suffix,
	/// otherwise FormatTypeList supplies it.
	/// </summary>
	private string GetArgumentSuffix()
	{
		if (cachedArgumentSuffix == null)
		{
			cachedArgumentSuffix = (HasArguments ? FormatTypeList(Arguments) : "");
		}
		return cachedArgumentSuffix;
	}

	/// <summary>
	/// Each of seven listed inputs maps to its own negative value and every other input to -1.
	/// </summary>
	internal static int ComputeSlot(int x)
	{
		return x switch
		{
			95 => -54, 
			99 => -59, 
			105 => -61, 
			112 => -49, 
			113 => -22, 
			114 => -24, 
			115 => -32, 
			_ => -1, 
		};
	}
}
