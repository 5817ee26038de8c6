using System.Globalization;
using System.Numerics;
using SkiaSharp;

namespace Zenretia.Plotting.Hpgl;

/// <summary>
/// Builds the commands of an HPGL plot. Positions are given in millimetres
/// and written in plotter units (0.025 mm).
/// </summary>
public class HpglBuilder
{
    public const float UnitsPerMillimeter = 40f;

    private const int CurveSteps = 8;

    private readonly List<string> _commands = [];

    private Matrix3x2 _transform = Matrix3x2.Identity;

    public void Initialize()
    {
        _commands.Clear();
        _commands.Add("IN;");
        ResetTransform();
    }

    public void Finish()
    {
        _commands.Add("PU;");
        _commands.Add("SP0;");
    }

    public IReadOnlyList<string> GetCommands() => _commands;

    public void SetTransform(Matrix3x2 transform) => _transform = transform;

    public void ResetTransform() => _transform = Matrix3x2.Identity;

    public void SelectPen(int pen) => _commands.Add(string.Create(CultureInfo.InvariantCulture, $"SP{pen};"));

    public void PenUp(Vector2 point) => Add("PU", point);

    public void PenDown(Vector2 point) => Add("PD", point);

    /// <summary>
    /// Plots a path: each contour with the pen up to its start and down along it, curves in short lines.
    /// </summary>
    public void DrawPath(SKPath path)
    {
        using var iterator = path.CreateRawIterator();
        var points = new SKPoint[4];
        var start = Vector2.Zero;
        var current = Vector2.Zero;
        SKPathVerb verb;
        while ((verb = iterator.Next(points)) != SKPathVerb.Done)
        {
            switch (verb)
            {
                case SKPathVerb.Move:
                    start = current = ToVector(points[0]);
                    PenUp(current);
                    break;
                case SKPathVerb.Line:
                    current = ToVector(points[1]);
                    PenDown(current);
                    break;
                case SKPathVerb.Quad:
                case SKPathVerb.Conic:
                    for (var i = 1; i <= CurveSteps; i++)
                    {
                        var t = i / (float)CurveSteps;
                        var u = 1 - t;
                        current = u * u * ToVector(points[0]) + 2 * u * t * ToVector(points[1]) + t * t * ToVector(points[2]);
                        PenDown(current);
                    }
                    break;
                case SKPathVerb.Cubic:
                    for (var i = 1; i <= CurveSteps; i++)
                    {
                        var t = i / (float)CurveSteps;
                        var u = 1 - t;
                        current = u * u * u * ToVector(points[0]) + 3 * u * u * t * ToVector(points[1])
                            + 3 * u * t * t * ToVector(points[2]) + t * t * t * ToVector(points[3]);
                        PenDown(current);
                    }
                    break;
                case SKPathVerb.Close:
                    if (current != start)
                    {
                        current = start;
                        PenDown(current);
                    }
                    break;
            }
        }
    }

    private static Vector2 ToVector(SKPoint point) => new(point.X, point.Y);

    private void Add(string code, Vector2 point)
    {
        var p = Vector2.Transform(point, _transform) * UnitsPerMillimeter;
        _commands.Add(string.Create(CultureInfo.InvariantCulture, $"{code}{MathF.Round(p.X):0},{MathF.Round(p.Y):0};"));
    }
}
