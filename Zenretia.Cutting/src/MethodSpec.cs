/*
 * Describes a method member by its flag bits and its parameter, modifier and return type
 * signatures, with boolean views over two flag bits and a fixed integer lookup.
 */
using System;

internal class MethodSpec : MemberDefinition
{
	public MemberFlags Flags;

	public TypeSignature[] Parameters;

	public TypeSignature[] Modifiers;

	public TypeSignature ReturnType;

	public bool IsPublic
	{
		get
		{
			return (Flags & MemberFlags.Public) == MemberFlags.Public;
		}
		// Sets or clears only the Public bit and leaves every other flag bit as it was; IsStatic
		// does the same with Static.
		set
		{
			if (value)
			{
				Flags |= MemberFlags.Public;
			}
			else
			{
				Flags &= ~MemberFlags.Public;
			}
		}
	}

	public bool IsStatic
	{
		get
		{
			return (Flags & MemberFlags.Static) == MemberFlags.Static;
		}
		set
		{
			if (value)
			{
				Flags |= MemberFlags.Static;
			}
			else
			{
				Flags &= ~MemberFlags.Static;
			}
		}
	}

	public MethodSpec(string x)
		: base(x)
	{
	}

	/// <summary>
	/// Each of fourteen listed inputs maps to its own negative value and every other input to -1.
	/// </summary>
	internal static int ComputeOffset(int x)
	{
		return x switch
		{
			82 => -25, 
			81 => -28, 
			80 => -5, 
			75 => -30, 
			89 => -26, 
			93 => -52, 
			96 => -14, 
			97 => -62, 
			94 => -15, 
			90 => -64, 
			85 => -12, 
			92 => -53, 
			86 => -60, 
			91 => -57, 
			_ => -1, 
		};
	}
}
