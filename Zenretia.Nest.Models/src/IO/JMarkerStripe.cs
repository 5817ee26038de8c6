using System.ComponentModel;

namespace Zenretia.Nest.IO;

public class JMarkerStripe
{
	private double? widthOffset;

	private double? widthRepeat;

	private double? lengthOffset;

	private double? lengthRepeat;

	private string unit;

	private double? widthOffsetValue;

	private double? widthRepeatValue;

	private string widthUnit;

	private double? lengthOffsetValue;

	private double? lengthRepeatValue;

	private string lengthUnit;

	[System.Obsolete]
	[DefaultValue(null)]
	public double? WidthOffset
	{
		get
		{
			return widthOffset;
		}
		set
		{
			widthOffset = value;
		}
	}

	[System.Obsolete]
	[DefaultValue(null)]
	public double? WidthRepeat
	{
		get
		{
			return widthRepeat;
		}
		set
		{
			widthRepeat = value;
		}
	}

	[System.Obsolete]
	[DefaultValue(null)]
	public double? LengthOffset
	{
		get
		{
			return lengthOffset;
		}
		set
		{
			lengthOffset = value;
		}
	}

	[System.Obsolete]
	[DefaultValue(null)]
	public double? LengthRepeat
	{
		get
		{
			return lengthRepeat;
		}
		set
		{
			lengthRepeat = value;
		}
	}

	[System.Obsolete]
	[DefaultValue(null)]
	public string Unit
	{
		get
		{
			return unit;
		}
		set
		{
			unit = value;
		}
	}

	[DefaultValue(0d)]
	public double? WidthOffsetValue
	{
		get
		{
			return widthOffsetValue;
		}
		set
		{
			widthOffsetValue = value;
		}
	}

	[DefaultValue(0d)]
	public double? WidthRepeatValue
	{
		get
		{
			return widthRepeatValue;
		}
		set
		{
			widthRepeatValue = value;
		}
	}

	[DefaultValue(null)]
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

	[DefaultValue(0d)]
	public double? LengthOffsetValue
	{
		get
		{
			return lengthOffsetValue;
		}
		set
		{
			lengthOffsetValue = value;
		}
	}

	[DefaultValue(0d)]
	public double? LengthRepeatValue
	{
		get
		{
			return lengthRepeatValue;
		}
		set
		{
			lengthRepeatValue = value;
		}
	}

	[DefaultValue(null)]
	public string LengthUnit
	{
		get
		{
			return lengthUnit;
		}
		set
		{
			lengthUnit = value;
		}
	}
}
