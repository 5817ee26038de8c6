namespace Zenretia.Nest.IO;

public class JMarkerDimension
{
	private double widthValue;

	private string widthUnit;

	private double maxLengthValue;

	private string maxLengthUnit;

	private double marginValue;

	private string marginUnit;

	public double WidthValue
	{
		get
		{
			return widthValue;
		}
		set
		{
			widthValue = value;
		}
	}

	[System.ComponentModel.DefaultValue("mm")]
	public string WidthUnit
	{
		get
		{
			return widthUnit;
		}
		set
		{
			widthUnit = value;
		}
	}

	public double MaxLengthValue
	{
		get
		{
			return maxLengthValue;
		}
		set
		{
			maxLengthValue = value;
		}
	}

	[System.ComponentModel.DefaultValue("mm")]
	public string MaxLengthUnit
	{
		get
		{
			return maxLengthUnit;
		}
		set
		{
			maxLengthUnit = value;
		}
	}

	public double MarginValue
	{
		get
		{
			return marginValue;
		}
		set
		{
			marginValue = value;
		}
	}

	[System.ComponentModel.DefaultValue("mm")]
	public string MarginUnit
	{
		get
		{
			return marginUnit;
		}
		set
		{
			marginUnit = value;
		}
	}
}
