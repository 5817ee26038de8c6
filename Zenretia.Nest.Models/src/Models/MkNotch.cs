namespace Zenretia.Nest.Models;

using NetTopologySuite.Geometries;
using Numerics;

public class MkNotch
{
    public MkNotchType NotchType { set; get; }
    public MkNotchBelonging Belonging { set; get; }

    public Vector2d Position { set; get; }
    public Vector2d NextVector { set; get; }
    public double? Width { set; get; }
    public double? Depth { set; get; }
    public double? Angle { set; get; }

    Vector2d? _heightVector;

    public Vector2d HeightVector
    {
        get => _heightVector ??= GetDepthVector();
        set => _heightVector = value;
    }

    public const double DefaultHeight = 5.0;
    public const double DefaultWidth = 5.0;
    public const double DefaultAngle = 270.0;

    public Vector2d GetDepthVector()
    {
        var angle = (Angle ?? 0.0) * Math.PI / 180;
        var length = Depth ?? DefaultHeight;
        var x = length * Math.Cos(angle);
        var y = length * Math.Sin(angle);
        return new(x, y);
    }

    public void Mirror() => HeightVector = -HeightVector;

    public void Transform(Matrix3x2d m)
    {
        var tip = (Position + HeightVector).Transform(m);
        Position = Position.Transform(m);
        HeightVector = tip - Position;
    }

    public Geometry GetGeometry()
    {
        var cs = new Coordinate[2];
        cs[0] = new(Position.X, Position.Y);
        cs[1] = new(Position.X + HeightVector.X, Position.Y + HeightVector.Y);
        return new LineString(cs);
    }

    public MkNotchType Type { get => NotchType; set => NotchType = value; }

    public Vector2d Point => Position;

    public Vector2d Direction => HeightVector;

    public double X { get => Position.X; set => Position = new(value, Position.Y); }

    public double Y { get => Position.Y; set => Position = new(Position.X, value); }

    public double? Length { get => Depth; set => Depth = value; }

    public double? Fix { get => Angle; set => Angle = value; }

    public double? Height { get => Depth; set => Depth = value; }

    public Geometry Shape => GetGeometry();

    public static explicit operator LineString(MkNotch notch) => (LineString)notch.GetGeometry();

    public SkiaSharp.SKPath GetSKPath()
    {
        using var builder = new SkiaSharp.SKPathBuilder();
        builder.MoveTo(Position.ToSKPoint());
        builder.LineTo((Position + HeightVector).ToSKPoint());
        return builder.Detach();
    }
}
