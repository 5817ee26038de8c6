/// <summary>
/// Wraps an element type signature as a pointer, reporting kind Pointer and naming itself as the
/// element's name plus "*".
/// </summary>
internal sealed class PointerType : TypeSpecification
{
	public PointerType(TypeSignature x)
		: base(x)
	{
	}

	public override TypeElementKind ElementKind
	{
		get
		{
			return TypeElementKind.Pointer;
		}
	}

	public override bool IsPointer
	{
		get
		{
			return true;
		}
	}

	public override string Name
	{
		get
		{
			return base.Name + "*";
		}
	}
}
