/// <summary>
/// Wraps an element type signature as by-reference, reporting kind ByRef and naming itself as the
/// element's name plus "&amp;".
/// </summary>
internal sealed class ByRefType : TypeSpecification
{
	public override TypeElementKind ElementKind
	{
		get
		{
			return TypeElementKind.ByRef;
		}
	}

	public override bool IsByRef
	{
		get
		{
			return true;
		}
	}

	public ByRefType(TypeSignature x)
		: base(x)
	{
	}

	public override string Name
	{
		get
		{
			return base.Name + "&";
		}
	}
}
