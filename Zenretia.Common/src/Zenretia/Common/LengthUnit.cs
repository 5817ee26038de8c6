using System.Collections.Frozen;
using System.Diagnostics.CodeAnalysis;

namespace Zenretia.Common;

public enum LengthUnit
{
    Millimeter = 0,   // mm
    Centimeter = 1,   // cm
    Meter = 2,        // m
    Inch = 3,
    Foot = 4,
    Yard = 5,
}

public static class LengthUnitExtensions
{
  public static double Factor(this LengthUnit unit)
  {
    return unit switch
    {
      LengthUnit.Millimeter => 1.0,
      LengthUnit.Centimeter => 10.0,
      LengthUnit.Meter => 1000.0,
      LengthUnit.Inch => 25.4,
      LengthUnit.Foot => 304.8,
      LengthUnit.Yard => 914.4,
      _ => throw new ArgumentOutOfRangeException()
    };
  }

  /// <summary>
  /// Symbol for the given unit
  /// </summary>
  public static string Symbol(this LengthUnit unit)
  {
    return unit switch
    {
      LengthUnit.Millimeter => "mm",
      LengthUnit.Centimeter => "cm",
      LengthUnit.Meter => "m",
      LengthUnit.Inch => "in",
      LengthUnit.Foot => "ft",
      LengthUnit.Yard => "yd",
      _ => throw new ArgumentOutOfRangeException()
    };
  }

  public static string Format(this LengthUnit unit)
  {
    return unit switch
    {
      LengthUnit.Millimeter => "###,##0.###",
      LengthUnit.Centimeter => "###,##0.#####",
      LengthUnit.Meter => "###,##0.########",
      LengthUnit.Inch => "###,##0.#####",
      LengthUnit.Foot => "###,##0.#####",
      LengthUnit.Yard => "###,##0.#####",
      _ => throw new ArgumentOutOfRangeException()
    };
  }

  public static string ToSymbolString(this (double value, LengthUnit unit) input, string format = null)
  {
    if (format is null)
    {
      format = input.unit.Format();
    }

    return $"{input.value.ToString(format)} {input.unit.Symbol()}";
  }

  public static (double, LengthUnit) Convert(this (double, LengthUnit) input, LengthUnit unitTo)
  {
    return (LengthUnits.Convert(input.Item1, input.Item2, unitTo), unitTo);
  }
}

public static class LengthUnits
{
  static readonly LengthUnit[] units = [.. Enum.GetValues<LengthUnit>()];

  static readonly LengthUnitInfo[] infos = [.. Units.Select(m => new LengthUnitInfo(m))];

  /// <summary>
  /// メソッドのみで操作を完結する場合はこちらを使用。
  /// System.Linq の .ToArray() や .ToList() は極力使わず、こちらを使用します。
  /// </summary>
  public static LengthUnit[] Units
  {
    get { return units; }
  }

  /// <summary>
  /// メソッドのみで操作を完結する場合はこちらを使用。
  /// System.Linq の .ToArray() や .ToList() は極力使わず、こちらを使用します。
  /// </summary>
  public static LengthUnitInfo[] Infos
  {
    get { return infos; }
  }

  public static double Convert(double value, LengthUnit fromUnit, LengthUnit toUnit)
  {
    return value * fromUnit.Factor() / toUnit.Factor();
  }

  /// <summary>
  /// サイズの単位をパースします。
  /// </summary>
  public static LengthUnit ParseUnit(string text)
  {
    if (text is not null)
    {
      switch (text)
      {
        case "Mm":
          return LengthUnit.Millimeter;
        case "Mc":
          return LengthUnit.Centimeter;
        case "Me":
          return LengthUnit.Meter;
        case "In":
          return LengthUnit.Inch;
        case "Fe":
          return LengthUnit.Foot;
        case "Yd":
          return LengthUnit.Yard;
      }
    }

    return Enum.Parse<LengthUnit>(text);
  }

  /// <summary>
  /// 1.5Mm などのサイズ指定をパースします。
  /// </summary>
  public static (double value, LengthUnit unit) ParseValueUnit(string input)
  {
    input = input.Trim();

    var span = input.AsSpan();
    var i = 0;
    while (i < span.Length && (char.IsDigit(span[i]) || span[i] is '.' or '-'))
      i++;

    var v = span[..i];
    var u = span[i..].Trim();

    var value = v.Length > 0 ? double.Parse(v) : 0;
    var unit = ParseUnit(u.ToString());

    if (Units.Contains(unit))
    {
      return (value, unit);
    }

    throw new ArgumentException("引数に誤りがあります。" + u.ToString());
  }
}
