/// <summary>
/// This file handles displaying a double according to its corresponding Unit.
/// </summary>
/// <remarks>
/// Because this is about double value transformation, so write into the same file.
/// </remarks>

using System;

namespace Zenretia.Common;

public static class UnitExtention
{
    private static Func<DisplayUnit, int>? _precisionProvider;

    /// <summary>
    /// Allows the application to supply a callback that returns
    /// the preferred decimal places for each unit.
    /// If left unset, a static default table is used instead.
    /// </summary>
    public static void SetDisplayPrecisionProvider(Func<DisplayUnit, int> provider)
        => _precisionProvider = provider;


    /// <summary>
    /// Formats the double value for the given unit without appending a unit suffix.
    /// </summary>
    /// <remarks>
    /// Intended for display areas where the caller appends its own unit label.
    /// </remarks>
    public static string ToMetricString(this double value, DisplayUnit? unit)
    {
        unit ??= DisplayUnit.mm;
        return value.AsMillimetre(unit.Value);
    }

    /// <summary>
    /// Formats the double value for the given unit and appends the unit label.
    /// </summary>
    /// <remarks>
    /// No unit conversion is performed; a missing unit is treated as millimetres.
    /// </remarks>
    public static string ToUnitString(this double value, DisplayUnit? unit)
    {
        unit ??= DisplayUnit.mm;
        var s = value.AsMillimetre(unit.Value);

        return unit switch
        {
            DisplayUnit.cm => $"{s}cm",
            DisplayUnit.mm => $"{s}mm",
            DisplayUnit.inch_fraction or DisplayUnit.inch_decimal => $"{s}\""
,
            DisplayUnit.yd => $"{s}yd",
            DisplayUnit.m => $"{s}m",
            _ => $"{value}"
,
        };
    }

    public static string ToSquaredString(this double value, DisplayUnit? unit)
    {
        unit ??= DisplayUnit.mm;

        // Divided once here by the unit in millimetres and once more when shown, giving the square unit.
        var formattedValue = unit switch
        {
            DisplayUnit.cm => value / 10.0,
            DisplayUnit.inch_decimal or DisplayUnit.inch_fraction => value / 25.4,
            DisplayUnit.yd => value / 914.4,
            DisplayUnit.m => value / 1000.0,
            _ => value,
        };

        value = formattedValue;

        var displayValue = value.AsMillimetre(unit.Value);

        if (unit is not null)
        {
            return unit switch
            {
                DisplayUnit.cm => $"{displayValue}cm²",
                DisplayUnit.mm => $"{displayValue}mm²",
                DisplayUnit.inch_decimal or DisplayUnit.inch_fraction => $"{displayValue}ift²",
                DisplayUnit.yd => $"{displayValue}yd²",
                DisplayUnit.m => $"{displayValue}m²",
                _ => $"{value}",
            };
        }
        else
        {
            return $"{value}";
        }
    }

    public static string ToAngleString(this double value)
    {
        return Math.Round(value, 2).ToString() + "°";
    }

    public static string UnitString(this DisplayUnit unit)
    {
        var str = unit switch
        {
            DisplayUnit.cm => "cm",
            DisplayUnit.mm => "mm",
            DisplayUnit.inch_decimal or DisplayUnit.inch_fraction => "ift",
            DisplayUnit.yd => "yd",
            DisplayUnit.m => "m",
            _ => ""
,
        };
        return str;
    }

    public static int MMDecimal(this DisplayUnit unit) => unit.DecimalPlaces();

    public static string AsMillimetre(this double value, DisplayUnit unit) => value.MMto(unit);

    public static int DecimalPlaces(this DisplayUnit unit)
    {
        var provider = _precisionProvider;
        var configured = provider is not null ? provider(unit) : unit.DefaultDecimalPlaces();
        return unit.NormalizePrecision(configured);
    }

    /// <summary>
    /// Returns the default decimal precision for each unit.
    /// </summary>
    public static int DefaultDecimalPlaces(this DisplayUnit unit) => unit switch
    {
        DisplayUnit.cm            => 9,
        DisplayUnit.mm            => 2,
        DisplayUnit.inch_decimal  => 10,
        DisplayUnit.inch_fraction => 18,
        DisplayUnit.yd            => 11,
        DisplayUnit.m             => 11,
        _                         => 0,
    };

    /// <summary>
    /// Keeps the precision within the range accepted for the given unit.
    /// Out-of-range values fall back to the unit's default; yd and m are clamped.
    /// </summary>
    public static int NormalizePrecision(this DisplayUnit unit, int precision)
        => unit switch
        {
            DisplayUnit.cm => precision is >= 1 and <= 3 ? precision : 9,
            DisplayUnit.mm => precision is >= 1 and <= 2 ? precision : 2,
            DisplayUnit.inch_decimal  => precision >= 1 ? (precision <= 10 ? precision : 10) : 10,
            DisplayUnit.inch_fraction => precision is 16 or 17 or 18 ? precision : 18,
            DisplayUnit.yd or DisplayUnit.m => Math.Clamp(precision, 0, 20),
            _ => 0,
        };
}
