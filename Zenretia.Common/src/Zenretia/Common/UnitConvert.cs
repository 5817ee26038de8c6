using System.Text;

namespace Zenretia.Common;

public static class UnitConvert
{
  #region 長さの変換係数

  public const double FactorMMToINCH = 0.0393700787401575; // 1 / 25.4

  private const double FactorMMToYARD = 0.0010936132983377078;
  private const double FactorMMToCM = 0.1;
  private const double FactorMMToM = 0.001;

  private const double Factor10 = 10d;
  private const double Factor25_4 = 25.4;
  private const double Factor914_4 = 914.4;

  private const double Factor1000 = 1000d;

  #endregion

  #region mm to

  public static double MM2MM(this double mm, int round)
  {
    return Math.Round(mm, round);
  }

  public static double MM2CM(this double mm, int round)
  {
    return Math.Round(mm * FactorMMToCM, round);
  }

  public static double MM2INCH(this double mm, int round)
  {
    return Math.Round(mm * FactorMMToINCH, round);
  }

  public static double MM2YD(this double mm, int round)
  {
    return Math.Round(mm * FactorMMToYARD, round);
  }

  public static double MM2M(this double mm, int round)
  {
    return Math.Round(mm * FactorMMToM, round);
  }

  #endregion

  #region to mm

  public static double CM2MM(this double cm)
  {
    return cm * Factor10;
  }

  public static double INCH2MM(this double inch)
  {
    return inch * Factor25_4;
  }

  public static double YD2MM(this double yd)
  {
    return yd * Factor914_4;
  }

  public static double M2MM(this double m)
  {
    return m * Factor1000;
  }

  #endregion

  #region Convert

  public static string MMto(this double value, DisplayUnit unit)
  {
    var round = unit.MMDecimal();

    return unit switch
    {
      DisplayUnit.mm => ToText(MM2MM(value, round), round),
      DisplayUnit.cm => ToText(MM2CM(value, round), round),
      DisplayUnit.inch_decimal => ToText(MM2INCH(value, round), round),
      DisplayUnit.inch_fraction => DecimalToFraction(value * FactorMMToINCH, round),
      DisplayUnit.yd => ToText(MM2YD(value, 5), 5),
      DisplayUnit.m => ToText(MM2M(value, 5), 5),
      _ => value.ToString()
    };
  }

  public static double MMtoValue(this double value, DisplayUnit unit)
  {
    return unit switch
    {
      DisplayUnit.mm => value,
      DisplayUnit.cm => value * FactorMMToCM,
      DisplayUnit.inch_decimal => value * FactorMMToINCH,
      DisplayUnit.inch_fraction => value * FactorMMToINCH,
      DisplayUnit.yd => value * FactorMMToYARD,
      DisplayUnit.m => value * FactorMMToM,
      _ => value
    };
  }

  public static double? ToMM(this string value, DisplayUnit unit)
  {
    return unit switch
    {
      DisplayUnit.mm => value == null ? null : value.ToMMDouble(),
      DisplayUnit.cm => value == null ? null : value.ToMMDouble() is { } m ? m.CM2MM() : null,
      DisplayUnit.inch_decimal => value == null ? null : value.ToMMDouble() is { } m ? m.INCH2MM() : null,
      DisplayUnit.inch_fraction => value == null ? null : value.ToMMFraction() is { } m ? m.INCH2MM() : null,
      DisplayUnit.yd => value == null ? null : value.ToMMDouble() is { } m ? m.YD2MM() : null,
      DisplayUnit.m => value == null ? null : value.ToMMDouble() is { } m ? m.M2MM() : null,
      _ => null
    };
  }

  private static string DecimalToFraction(this double m, int accuracy)
  {
    if (m == 0)
    {
      return "0";
    }

    switch (accuracy)
    {
      case 8:
      case 16:
      case 32:
        break;

      default:
        accuracy = 32;
        break;
    }

    var sb = new StringBuilder();

    m = Math.Round(m, 4);

    var value = (int)m;

    var number = (int)(Math.Round(Math.Abs(m) - Math.Abs(value), 4) * Factor1000);

    if (value != 0)
    {
      sb.Append(value);
    }
    else if (value == 0 && Math.Sign(m) == -1)
    {
      sb.Append('-');
    }

    number = (int)Math.Round(number / Factor1000 * accuracy);

    if (number == 0)
    {
      if (value == 0)
      {
        return "0";
      }

      return sb.ToString();
    }

    if (number == accuracy)
    {
      value += Math.Sign(m);

      return value.ToString();
    }

    if (value != 0)
    {
      sb.Append('.');
    }

    var division = number.GreatestCommonDivisor(accuracy);

    while (division > 1)
    {
      if (number % division == 0)
      {
        if (accuracy % division == 0)
        {
          number /= division;
          accuracy /= division;
          break;
        }
      }

      division--;
    }

    sb.Append(number);
    sb.Append('/');
    sb.Append(accuracy);

    return sb.ToString();
  }

  private static double? ToMMFraction(this string m)
  {
    if (m.Contains(".."))
    {
      return null;
    }

    var s = m.Split('.', '/');

    double value = default, dividend, divisor, fraction;

    switch (s.Length)
    {
      case 1:
        if (!s[0].ToDoubleEx(out value))
        {
          return null;
        }

        return value;

      case 2:
        if (!s[0].ToDoubleEx(out dividend))
        {
          return null;
        }

        if (!s[1].ToDoubleEx(out divisor))
        {
          return null;
        }

        return dividend / divisor;

      case 3:
        if (!s[0].ToDoubleEx(out value))
        {
          return null;
        }

        if (!s[1].ToDoubleEx(out dividend))
        {
          return null;
        }

        if (!s[2].ToDoubleEx(out divisor))
        {
          return null;
        }

        fraction = dividend / divisor * (double.IsNegative(value) ? -1 : 1);

        return value + fraction;
    }

    return null;
  }

  private static double? ToMMDouble(this string m)
  {
    if (m.ToDoubleEx(out var value))
    {
      return value;
    }

    return null;
  }

  #endregion

  private static string ToText(double m, int accuracy)
  {
    accuracy = accuracy.ClampedClosedInterval(0, 20);

    return accuracy == 0 ? m.ToString("####0") : m.ToString("####0." + '#'.MultipliedBy(accuracy));
  }
}
