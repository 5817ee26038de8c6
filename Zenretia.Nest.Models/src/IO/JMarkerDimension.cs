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

	/// <summary>The marker's maximum length, as the project reader names it (<see cref="MaxLengthValue"/>).</summary>
	public double Length
	{
		get => maxLengthValue;
		set => maxLengthValue = value;
	}

	[System.ComponentModel.DefaultValue("mm")]
	public string LengthUnit
	{
		get => maxLengthUnit;
		set => maxLengthUnit = value;
	}

	/// <summary>The fabric width, as the project reader names it (<see cref="WidthValue"/>).</summary>
	public double Width
	{
		get => widthValue;
		set => widthValue = value;
	}

	/// <summary>The margin, as the project reader names it (<see cref="MarginValue"/>).</summary>
	public double Height
	{
		get => marginValue;
		set => marginValue = value;
	}

	[System.ComponentModel.DefaultValue("mm")]
	public string HeightUnit
	{
		get => marginUnit;
		set => marginUnit = value;
	}
}

public static class JUnitExtensions
{
	/// <summary>The length unit of a unit symbol ("mm" when none is written).</summary>
	public static Zenretia.Common.LengthUnitInfo GetUnit(this string? symbol) =>
		System.Linq.Enumerable.FirstOrDefault(Zenretia.Common.LengthUnits.Infos, i => string.Equals(i.Symbol, symbol ?? "mm", System.StringComparison.OrdinalIgnoreCase))
		?? new Zenretia.Common.LengthUnitInfo(Zenretia.Common.LengthUnits.ParseUnit(symbol!));
}
