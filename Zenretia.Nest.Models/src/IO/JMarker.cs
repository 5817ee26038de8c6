using System.Collections.Generic;
using System.ComponentModel;

namespace Zenretia.Nest.IO;

public class JMarker
{
	private int id;

	private string name;

	private JMarkerDimension dimension;

	private JMarkerStripe stripe;

	private List<JMaterial> materials;

	private List<List<JSize>> sizeGroups;

	private List<JPlace> places;

	private double? fabricWidth;

	private string fabricWidthUnit;

	private double? fabricMaxLength;

	private string fabricMaxLengthUnit;

	private double? fabricMargin;

	private string fabricMarginUnit;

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

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public JMarkerDimension Dimension
	{
		get
		{
			return dimension;
		}
		set
		{
			dimension = value;
		}
	}

	public JMarkerStripe Stripe
	{
		get
		{
			return stripe;
		}
		set
		{
			stripe = value;
		}
	}

	public List<JMaterial> Materials
	{
		get
		{
			return materials;
		}
		set
		{
			materials = value;
		}
	}

	public List<List<JSize>> SizeGroups
	{
		get
		{
			return sizeGroups;
		}
		set
		{
			sizeGroups = value;
		}
	}

	public List<JPlace> Places
	{
		get
		{
			return places;
		}
		set
		{
			places = value;
		}
	}

	[System.Obsolete]
	public double? FabricWidth
	{
		get
		{
			return fabricWidth;
		}
		set
		{
			fabricWidth = value;
		}
	}

	[System.Obsolete]
	[DefaultValue("mm")]
	public string FabricWidthUnit
	{
		get
		{
			return fabricWidthUnit;
		}
		set
		{
			fabricWidthUnit = value;
		}
	}

	[System.Obsolete]
	public double? FabricMaxLength
	{
		get
		{
			return fabricMaxLength;
		}
		set
		{
			fabricMaxLength = value;
		}
	}

	[System.Obsolete]
	[DefaultValue("mm")]
	public string FabricMaxLengthUnit
	{
		get
		{
			return fabricMaxLengthUnit;
		}
		set
		{
			fabricMaxLengthUnit = value;
		}
	}

	[System.Obsolete]
	public double? FabricMargin
	{
		get
		{
			return fabricMargin;
		}
		set
		{
			fabricMargin = value;
		}
	}

	[System.Obsolete]
	[DefaultValue("mm")]
	public string FabricMarginUnit
	{
		get
		{
			return fabricMarginUnit;
		}
		set
		{
			fabricMarginUnit = value;
		}
	}

	/// <summary>The marker's length before v0.13, as the project reader names it (<see cref="FabricMaxLength"/>).</summary>
	[System.Obsolete]
	public double? Length
	{
		get => fabricMaxLength;
		set => fabricMaxLength = value;
	}

	[System.Obsolete]
	public string LengthUnit
	{
		get => fabricMaxLengthUnit;
		set => fabricMaxLengthUnit = value;
	}

	[System.Obsolete]
	public double? Width
	{
		get => fabricWidth;
		set => fabricWidth = value;
	}

	[System.Obsolete]
	public string WidthUnit
	{
		get => fabricWidthUnit;
		set => fabricWidthUnit = value;
	}

	[System.Obsolete]
	public double? Height
	{
		get => fabricMargin;
		set => fabricMargin = value;
	}

	[System.Obsolete]
	public string HeightUnit
	{
		get => fabricMarginUnit;
		set => fabricMarginUnit = value;
	}
}
