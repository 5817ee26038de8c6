using Clipper2Lib;
using SkiaSharp;
using Zenretia.Nest.Models.Nesting;

namespace Zenretia.Nest;

/// <summary>Angles, ids and offsets the marker model shares.</summary>
public static class Tools
{
    static long _lastId = DateTime.UtcNow.Ticks;

    /// <summary>The angle (degrees) brought into [0, 360).</summary>
    public static double ModulusDouble(double angle)
    {
        var a = angle % 360.0;
        return a < 0 ? a + 360.0 : a;
    }

    public static long NewID() => Interlocked.Increment(ref _lastId);

    /// <summary>The path offset by <paramref name="delta"/>; with <paramref name="largest"/> the largest resulting path.</summary>
    public static Path64 Offset(Path64 path, double delta, bool largest)
    {
        var paths = Clipper.InflatePaths([path], delta, JoinType.Miter, EndType.Polygon);
        if (paths.Count == 0) return [];
        return largest ? paths.MaxBy(p => Math.Abs(Clipper.Area(p)))! : paths[0];
    }
}

public static class Utility
{
    public static long NextInt64ObjectId() => Tools.NewID();

    public static double Rad(double degrees) => degrees * Math.PI / 180.0;
}

public static class UniqueID
{
    public static long Generate() => Tools.NewID();
}

public static class Time
{
    public static long PresentTimestamp => DateTime.UtcNow.Ticks;
}

/// <summary>The settings the model reads while it places: the nesting engine in use.</summary>
public static class SettingsBank
{
    public static NestingEngineTypes CurrentEngineType => NestingEngine.Current;
}

public static class UtGeom
{
    /// <summary>The colour with its hue and saturation kept and its lightness set to <paramref name="lightness"/> percent.</summary>
    public static SKColor Hsl(in SKColor color, int lightness)
    {
        color.ToHsl(out var h, out var s, out _);
        return SKColor.FromHsl(h, s, lightness, color.Alpha);
    }
}

public static class AngleUtil
{
    public static double Deg2Rad(double degrees) => Utility.Rad(degrees);
}

/// <summary>The length unit of a marker dimension, by the id its settings and files keep (see <see cref="Zenretia.Common.LengthUnit"/>).</summary>
public sealed record UnitConverter(int Id)
{
    /// <summary>No unit given: millimetres.</summary>
    public static UnitConverter None { get; } = new((int)Zenretia.Common.LengthUnit.Millimeter);
}

public static class SizeValidator
{
    /// <summary>The base size is the one a card shows in colour.</summary>
    public static bool IsColorEntity(Zenretia.Nest.Models.MkSize size) => size.IsSample;
}

public static class Unit
{
    /// <summary>The value rounded to the micro unit, so that repeated turns settle on the same angle.</summary>
    public static double Rounding(double value) => Math.Round(value, 6);
}

public static class BinFile
{
    /// <summary>A new empty file for content the model keeps beside a project.</summary>
    public static string Make() => Path.GetTempFileName();
}

public static class ClipperMath
{
    public const double Epsilon = 1e-9;

    public static double NormalizeAngle(double angle) => Tools.ModulusDouble(angle);

    public static bool EqP(Zenretia.Numerics.Vector2d a, Zenretia.Numerics.Vector2d b) =>
        Math.Abs(a.X - b.X) <= Epsilon && Math.Abs(a.Y - b.Y) <= Epsilon;
}

/// <summary>Nudges of places, in the units of the parts' exact paths.</summary>
public static class Nudge64
{
    public const double Epsilon = 0.01;

    public static long Max(double millimetres) => (long)Math.Round(millimetres * Zenretia.Nest.Models.MkPart.ExactScale);
}

public static class DoubleArithmetic
{
    const long Limit = 1L << 50;

    /// <summary>A move in millimetres in the units of the parts' exact paths.</summary>
    public static Point64 Round(Zenretia.Numerics.Vector2d move) => new(
        (long)Math.Round(move.X * Zenretia.Nest.Models.MkPart.ExactScale), (long)Math.Round(move.Y * Zenretia.Nest.Models.MkPart.ExactScale));

    public static long Clamp(long value) => Math.Clamp(value, -Limit, Limit);
}

public static class IntHelpers
{
    /// <summary>The preferred value where it is set (above zero), else the fallback.</summary>
    public static int Pick(int preferred, int fallback) => preferred > 0 ? preferred : fallback;
}

public static class WorkerDefaults
{
    public static int GetCount() => Math.Max(1, Environment.ProcessorCount);
}

public static class BoundsUtil
{
    /// <summary>An angle in degrees as the solvers take it: radians in [0, 2π).</summary>
    public static double NormalizeAngle(double degrees) => Tools.ModulusDouble(degrees) * Math.PI / 180.0;
}
