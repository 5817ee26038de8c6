/// <summary>
/// Base for signatures that wrap an element type: Name and Scope come from the element, or null
/// without one, and subclasses append their own suffix to Name.
/// </summary>
internal abstract class TypeSpecification : TypeSignature
{
	private TypeSignature elementType;

	public TypeSignature ElementType
	{
		get
		{
			return elementType;
		}
		set
		{
			elementType = value;
		}
	}

	public override string Name
	{
		get
		{
			TypeSignature element = ElementType;
			if (element != null)
			{
				return element.Name;
			}
			return null;
		}
	}

	public override bool IsTypeSpecification
	{
		get
		{
			return true;
		}
	}

	public override string AssemblyQualifiedName
	{
		get
		{
			// Gives "Name, AssemblyName" when a scope exists, else just Name.
			if (Scope != null)
			{
				return Name + ", " + Scope.AssemblyName;
			}
			return Name;
		}
	}

	public override ScopeReference Scope
	{
		get
		{
			TypeSignature element = ElementType;
			if (element != null)
			{
				return element.Scope;
			}
			return null;
		}
		// Writes through to the element's Scope, so setting it needs a non-null ElementType.
		set
		{
			ElementType.Scope = value;
		}
	}

	internal TypeSpecification(TypeSignature x)
	{
		ElementType = x;
	}
}
