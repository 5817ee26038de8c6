/*
 * Wraps an element type signature as an array of fixed rank, named as the element's name plus
 * brackets holding one comma fewer than the rank.
 */
using System;
using System.Text;

internal sealed class MultiDimArrayType : TypeSpecification
{
	private int rank;

	private string cachedDimensionSuffix;

	public int Rank
	{
		get
		{
			return rank;
		}
	}

	public override TypeElementKind ElementKind
	{
		get
		{
			return TypeElementKind.Array;
		}
	}

	public override bool IsArray
	{
		get
		{
			return true;
		}
	}

	public MultiDimArrayType(TypeSignature x, int y)
		: base(x)
	{
		rank = y;
	}

	public override string Name
	{
		get
		{
			return base.Name + this.GetDimensionSuffix();
		}
	}

	/// <summary>
	/// Built once and cached, which holds because rank is set only by the constructor; rank 3 gives
	/// "[,,]", while rank 1, 0 or negative gives "[]".
	/// </summary>
	private string GetDimensionSuffix()
	{
		if (cachedDimensionSuffix == null)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("[");
			for (int i = 0; i < rank; i++)
			{
				if (i < rank - 1)
				{
					builder.Append(",");
				}
			}
			builder.Append("]");
			cachedDimensionSuffix = builder.ToString();
		}
		return cachedDimensionSuffix;
	}
}
